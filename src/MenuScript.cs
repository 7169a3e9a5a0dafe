/*
 * Drives the title menu and intro. Start plays sound 0, PressStart swaps the menu for the intro
 * dialogue, PressNext steps through three text panels before showing the game, and the other
 * buttons forward to Combat.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour
{
    [SerializeField]
    private GameObject game, part, dialogue;
    [SerializeField]
    private GameObject[] speech;
    [SerializeField]
    private GameObject texti;
    [SerializeField]
    private Combat combat;
    [SerializeField]
    private Sotry story;
    [SerializeField]
    private GameObject[] text;
    int nextPresses;


    void Start()
    {
        nextPresses = 0;
        SoundManager.Instance.PlaySound(0);
    }


    /// <summary>
    /// Hides this menu object itself, so its buttons stop responding until something re-enables it.
    /// </summary>
    public void PressStart()
    {
        this.gameObject.SetActive(false);
        dialogue.SetActive(true);
        SoundManager.Instance.PlaySound(5);
    }


    /// <summary>
    /// Third press hands off to the story and shows the game; further presses only raise nextPresses.
    /// </summary>
    public void PressNext()
    {
        // Each of the first two presses hides one text panel and shows the next.
        if (nextPresses == 0)
        {
            text[0].SetActive(false);

            text[1].SetActive(true);
        }
        else if (nextPresses == 1)
        {
            text[1].SetActive(false);

            text[2].SetActive(true);
        }
        else if (nextPresses == 2)
        {
            // Sets the story's progressing false so its timer starts.
            story.Prorgress();
            dialogue.SetActive(false);
            game.SetActive(true);
            part.SetActive(false);
        }
        nextPresses++;
    }

    /// <summary>
    /// The three encounter buttons differ only in which speech entry they hide; Combat picks the
    /// enemy from its own counter, not from the button pressed.
    /// </summary>
    public void JiaAkka()
    {
        speech[0].SetActive(false);
        texti.SetActive(false);
        combat.CombatStart();
    }

    public void Kappa()
    {
        speech[1].SetActive(false);
        texti.SetActive(false);
        combat.CombatStart();
    }

    public void KillItWithFire()
    {
        speech[2].SetActive(false);
        texti.SetActive(false);
        combat.CombatStart();
    }

    public void Left()
    {
        combat.Left();
    }

    public void Right()
    {
        combat.Right();
    }
}
