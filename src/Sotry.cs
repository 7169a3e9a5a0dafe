/*
 * Drives a timed, branching text story. Update waits one second after a pause is requested, then
 * shows the stage picked by storyProgress through one of three ProgressStory methods. The button
 * handlers hide the panel and set progressing false, which restarts that wait. ContinueBtn also
 * advances continueProgress, a separate counter that decides whether a press changes the map,
 * spawns a story enemy or records a choice. After an enemy spawn, progressing stays true until
 * ContinueProgress or Prorgress is called, and stage 9 shows the normal ending.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Sotry : MonoBehaviour
{
    [SerializeField] private GameObject leftBtn;
    [SerializeField] private GameObject rightBtn;
    [SerializeField] private GameObject continueBtn;
    [SerializeField] private GameObject TextBox;
    [SerializeField] private GameObject text;

    /// <summary>
    /// Next stage to display. Each ProgressStory call shows it and usually increments it, and
    /// ContinueBtn can jump it to 4 or 5.
    /// </summary>
    private int storyProgress;
    /// <summary>
    /// Only starts moving when stage 1 raises it to 1, so continue presses before that just hide
    /// the panel and let the next stage appear.
    /// </summary>
    private int continueProgress;
    private Combat combat;
    /// <summary>
    /// While true the one-second timer is frozen, so no new stage appears.
    /// </summary>
    private bool progressing;
    private float storyTimer;
    /// <summary>
    /// While true, LeftButton skips ContinueBtn. It is cleared by the first Left press or by stage
    /// 5.
    /// </summary>
    private bool first;
    /// <summary>
    /// Selects between the two outcome texts at stages 6 and 8: true gives stories 7 or 10, false
    /// gives 6 or 9.
    /// </summary>
    private bool choice;
    [SerializeField] private GameObject GameOber;
    [SerializeField] private GameObject NormEdn;
    [SerializeField] private GameObject EndingScreen;
    [SerializeField] private GameObject Game;

    /// <summary>
    /// Holds 11 texts. Stages 0 to 4 index it by stage number, while later stages pick entries 5 to
    /// 10 explicitly.
    /// </summary>
    private List<string> stories = new List<string>();
    private void Awake()
    {
        string text;
        text = "You open your eyes and take a long look around. There's no one, only the wind caresses your cheek for a while, or was it just your imagination?";
        stories.Add(text);
        text = "You find yourself on a crossroad. Ahead you have two options. The other road leads towards the mountains and the other in to the deep, dark woods. Which road you chooce?";
        stories.Add(text);
        text = "The road takes you in the middle of the forest, deep into the thickets. Soon the road is cut off by a fallen tree. You can't get over it in your dress. Turn around. ";
        stories.Add(text);
        text = "You try to climb over the fallen tree and rip your dress. Do you still want to try? ";
        stories.Add(text);
        text = "The road leads you to the base of a mountain. You feel the air suddenly getting colder, from warm to almost freezing. ";
        stories.Add(text);
        text = "A foggy river opens before you. Further un the fog you can see a bridge, but the other path continues along side the riverbank. Which way do you choose?";
        stories.Add(text);
        text = "You head towards the bridge and attempt to cross it. As you step on the planks, that due further inspection are actually quite old, you hear omnious creaking. The bridge collapses before you can get across the river.  ";
        stories.Add(text);
        text = "The calmness emitting from the path alongside the riverbank draws you in stronger than the odd looking bridge. The surrounding area is beautiful but a sudden splash from middle of a bed of reeds interrupts your calm progression.  ";
        stories.Add(text);
        text = "From the river you arrive to an entrance of a cave. You head into the darkness, when suddenly dark mist surrounds you. Through the mist you can see two openings, other having a faint glow coming from inside, other is covered in webs. ";
        stories.Add(text);
        text = "You follow the faint glow and find an old, decayed shrine. The glowing light comes from within. You are enchanted by the glow and take a step towards the shrine. You then hear skittering steps from behind you.  ";
        stories.Add(text);
        text = "You choose the entrance covered in webs and enter a large space, almost a new cave in itself. The first thing to pique your interest are the large, eggsacks growing on the walls. Everything in the cave is cloaked by the web like substance. Something tells you to turn around. ";
        stories.Add(text);
        storyProgress = 0;
        continueProgress = 0;
        combat = GetComponent<Combat>();
        progressing = true;
        first = true;
        choice = false;
    }

    void Update()
    {
        if(!progressing)
        {
            storyTimer += Time.deltaTime;
        }
        // Each ProgressStory method resets the timer and sets progressing, so each pause yields
        // one stage.
        if(storyTimer >= 1)
        {
            // For example, storyProgress 5 or 6 goes to ProgressStory2, and 7 or above goes to
            // ProgressStory3.
            if (storyProgress <= 4)
                ProgressStory1();
            else if (storyProgress >= 5 && storyProgress <= 6)
                ProgressStory2();
            else
                ProgressStory3();
        }
        
    }

    public void LeftButton()
    {
        
        DeactivateStoryBtn();
        progressing = false;
        continueBtn.SetActive(false);
        // On the first Left press (Forest at stage 1) this skips ContinueBtn, so the forest text
        // at stage 2 follows. Later Left presses also run ContinueBtn.
        if (!first)
            ContinueBtn();
        first = false;
        // Cleared after ContinueBtn, which undoes the choice = true it sets at counter 3 or 5.
        // Left therefore gives the bridge or glowing-entrance text, while the continue button
        // keeps choice true.
        choice = false;
        print(storyProgress);
        
    }
    /// <summary>
    /// Resumes the wait without resetting storyTimer, so time already counted still applies.
    /// </summary>
    public void Prorgress()
    {

        progressing = false;
    }
    public void RightButton()
    {
        DeactivateStoryBtn();
        progressing = false;
        // Right passes on to ContinueBtn only while storyProgress is 4 or 6, such as Yes to the
        // climb question. Earlier Right presses just let the next stage appear.
        if (storyProgress == 4)
        {
            ContinueBtn();
        }
        if (storyProgress == 6)
        {
            ContinueBtn();
        }
    }

    public void ContinueBtn()
    {
        
        DeactivateStoryBtn();
        progressing = false;
        // Counter 1 is the mountain route, reached from stage 1's Mountains button or the forest
        // dead end. It sets storyProgress to 4 so the mountain text shows next.
        if (continueProgress == 1)
        {
            combat.ChangeMap(1);
            continueProgress++;
            storyProgress = 4;
        }
        else if (continueProgress == 2)
        {
            // Keeping progressing true holds the story until ContinueProgress or Prorgress is
            // called. storyProgress 5 then opens the river choice.
            combat.SpawnStoryEnemy();
            progressing = true;
            storyTimer = 0;
            storyProgress = 5;
            continueProgress++;
        }
        else if (continueProgress == 3)
        {
            // At the river and cave choices, the continue button picks the second path. LeftButton
            // resets this afterwards.
            choice = true;
            continueProgress++;
            print("couhs gaba");
        }
        else if (continueProgress == 4)
        {
            print("battle bagga");
            combat.SpawnStoryEnemy();
            progressing = true;
            storyTimer = 0;
            continueProgress++;
        }
        else if (continueProgress == 5)
        {
            choice = true;
            continueProgress++;
            
        }
        else if (continueProgress == 6)
        {
            // The counter stays at 6, so further presses here spawn more enemies.
            combat.SpawnStoryEnemy();
            progressing = true;
            storyTimer = 0;
        }
        continueBtn.SetActive(false);
        

    }
    /// <summary>
    /// Resumes the wait and restarts the one-second count from zero.
    /// </summary>
    public void ContinueProgress()
    {
        progressing = false;
        storyTimer = 0;
    }
    /// <summary>
    /// Handles stages 0 to 4, then moves storyProgress one forward. After stage 4 this hands Update
    /// over to ProgressStory2.
    /// </summary>
    public void ProgressStory1()
    {
        progressing = true;
        storyTimer = 0;
        // Default labels; stages 1 and 3 overwrite them.
        leftBtn.transform.GetChild(0).GetComponent<Text>().text = "Yes";
        rightBtn.transform.GetChild(0).GetComponent<Text>().text = "No";
        if (storyProgress == 0)
        {
            text.GetComponent<Text>().text = stories[storyProgress];
            continueBtn.SetActive(true);
            TextBox.SetActive(true);
            text.SetActive(true);
        }
        else if (storyProgress == 1)
        {
            // The continue button acts as the Mountains option here. Raising continueProgress to 1
            // makes its press take the mountain branch.
            leftBtn.SetActive(true);
            leftBtn.transform.GetChild(0).GetComponent<Text>().text = "Forest";
            continueBtn.SetActive(true); TextBox.SetActive(true);
            text.SetActive(true);
            continueBtn.transform.GetChild(0).GetComponent<Text>().text = "Mountains";
            text.GetComponent<Text>().text = stories[storyProgress];
            continueProgress++;
        }
        else if (storyProgress == 2)
        {
            ActivateStoryBtn();
            text.GetComponent<Text>().text = stories[storyProgress];
        }
        else if (storyProgress == 3)
        {
            // Labels are swapped so Right means Yes to climbing. Both answers end in ContinueBtn.
            leftBtn.transform.GetChild(0).GetComponent<Text>().text = "No";
            rightBtn.transform.GetChild(0).GetComponent<Text>().text = "Yes";
            ActivateStoryBtn();
            text.GetComponent<Text>().text = stories[storyProgress];
        }
        else if (storyProgress == 4)
        {
            continueBtn.transform.GetChild(0).GetComponent<Text>().text = "Continue";
            text.GetComponent<Text>().text = stories[storyProgress];
            continueBtn.SetActive(true);
            TextBox.SetActive(true);
            text.SetActive(true);
            SoundManager.Instance.PlaySound(7);
        }
        storyProgress++;
    }


    public void ProgressStory2()
    {
        progressing = true;
        storyTimer = 0;
        if (storyProgress == 5)
        {
            // Clearing first makes every later Left press go through ContinueBtn.
            first = false;
            rightBtn.SetActive(false);
            leftBtn.transform.GetChild(0).GetComponent<Text>().text = "Bridge";
            continueBtn.transform.GetChild(0).GetComponent<Text>().text = "Riverbank";
            leftBtn.SetActive(true);

            continueBtn.SetActive(true);
            
            text.GetComponent<Text>().text = stories[storyProgress];
            TextBox.SetActive(true);
            text.SetActive(true);
            storyProgress++;
        }
        else if (storyProgress == 6)
        {
            print("asdf");
            if (!choice)
                text.GetComponent<Text>().text = stories[6];
            else
                text.GetComponent<Text>().text = stories[7];
            continueBtn.transform.GetChild(0).GetComponent<Text>().text = "Continue";
            continueBtn.SetActive(true);
            TextBox.SetActive(true);
            text.SetActive(true);
            storyProgress++;
        }
    }

    public void ProgressStory3()
    {
        progressing = true;
        storyTimer = 0;
        // Shows stories[8], the cave choice. Left is the glowing entrance and continue is the
        // webbed one.
        if (storyProgress == 7)
        {
            leftBtn.transform.GetChild(0).GetComponent<Text>().text = "Glowing entrance";
            continueBtn.transform.GetChild(0).GetComponent<Text>().text = "Webbed etnrance";
            leftBtn.SetActive(true);
            text.GetComponent<Text>().text = stories[8];
            continueBtn.SetActive(true);
            TextBox.SetActive(true);
            text.SetActive(true);
            storyProgress++;
        }
        else if (storyProgress == 8)
        {
            if (!choice)
                text.GetComponent<Text>().text = stories[9];
            else
                text.GetComponent<Text>().text = stories[10];
            continueBtn.transform.GetChild(0).GetComponent<Text>().text = "Continue";
            continueBtn.SetActive(true);
            TextBox.SetActive(true);
            text.SetActive(true);
            storyProgress++;
        }
        else if (storyProgress == 9)
        {
            // storyProgress is not increased, so stage 9 would run again whenever the wait
            // resumes.
            Ending();
            progressing = true;
            storyTimer = 0;
            DeactivateStoryBtn();
        }
    }

    public void GameOver()
    {
        combat.EndCombat();
        GameOber.SetActive(true);
        EndingScreen.SetActive(true);
        EndingScreen.transform.GetChild(0).gameObject.SetActive(true);
        Game.SetActive(false);
        // A zero timeScale makes Time.deltaTime zero, which also stops the story timer.
        Time.timeScale = 0;
        SoundManager.Instance.PlaySound(3);
    }

    /// <summary>
    /// Shows the normal ending over the ending screen. Unlike GameOver, it leaves the game object
    /// active and time running.
    /// </summary>
    public void Ending()
    {
        NormEdn.SetActive(true);
        EndingScreen.SetActive(true);
        SoundManager.Instance.PlaySound(4);
    }

    /// <summary>
    /// Shows both choice buttons with the text panel. The continue button is handled separately.
    /// </summary>
    private void ActivateStoryBtn()
    {
        leftBtn.SetActive(true);
        rightBtn.SetActive(true);
        TextBox.SetActive(true);
        text.SetActive(true);
    }

    private void DeactivateStoryBtn()
    {
        leftBtn.SetActive(false);
        rightBtn.SetActive(false);
        TextBox.SetActive(false);
        text.SetActive(false);
    }
}
