/*
 * Runs the story and fight flow. Update counts down the fight timer, shows enemy hp on the bar and
 * calls Story one second after progressing turns false. Left and Right pick which map piece shows,
 * and Right also switches Story from offering the choice buttons to spawning the next story enemy.
 * The MenuScript dialogue buttons then call CombatStart, which builds the enemy and starts the
 * tile board; EndCombat runs when an enemy's hp falls to zero or H is pressed, and it restores the
 * walking scene and moves to the next map. enemyEncounter is the shared counter that picks
 * dialogue, enemy and map.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Combat : MonoBehaviour
{
    /// <summary>
    /// The order matters: CheckElement maps the tile names "1" to "6" onto these values in declared
    /// order.
    /// </summary>
    public enum Elements
    {
        Earth, Fire, Metal, Darkness, Thunder, Water,
    }

    [SerializeField]
    private GameObject enemy, elementCombat, player;
    [SerializeField]
    private ElementGenerator eleGenerator;
    /// <summary>
    /// Seconds left in the current fight; SetUpEnemy sets it and Update counts it down only while
    /// timerOn is true.
    /// </summary>
    float timer;
    [SerializeField]
    Text timerText;
    bool timerOn;
    [SerializeField]
    private Image hpBar;
    [SerializeField]
    private Sprite[] enemiesSprites;
    /// <summary>
    /// Counts the fights set up so far. SetUpEnemy reads it and then adds one, so it also indexes
    /// Dialogue, and EndCombat adds one to it to pick the next map.
    /// </summary>
    int enemyEncounter;
    [SerializeField]
    private GameObject storyPlayer, storyEnemy;
    public GameObject TextBar;
    [SerializeField]
    private GameObject[] Dialogue;
    /// <summary>
    /// While false, Update adds frame time to storyTimer, so Story runs about one second later;
    /// Story sets it back to true.
    /// </summary>
    public bool progressing;
    float storyTimer = 0;

    public string where;
    public GameObject[] leftRigth;
    [SerializeField]
    private GameObject[] levels, bgs;
    /// <summary>
    /// Chooses Story's branch: false offers the left/right buttons and true spawns the next story
    /// enemy. Only Right sets it true and only Awake clears it.
    /// </summary>
    bool combat;
    /// <summary>
    /// Separate press counters, one for each button; each counter picks which levels entry Left or
    /// Right shows.
    /// </summary>
    int leftClicks = 0, rightClicks = 0;

    private void Awake()
    {
        storyTimer = 0;
        progressing = true;
        print(progressing);
        combat = false;
        rightClicks = 0;
        leftClicks = 0;
    }

    private void Update()
    {
        // The H key runs EndCombat at any moment, fight or not, through the same path an enemy's
        // death takes.
        if (Input.GetKeyDown(KeyCode.H)) EndCombat();

        if (timerOn)
        {
            timer -= Time.deltaTime;
            // The custom format treats the colon as a literal and rounds, so 45.3 seconds shows as
            // 00:45 and 125 shows as 01:25.
            timerText.text = timer.ToString("00:00");

            if (timer <= 0)
            {
                // Reaching zero hands off to Sotry.GameOver; this branch leaves timerOn and the
                // timer as they are.
                GetComponent<Sotry>().GameOver();
            }

            // hp is a float, so the division keeps fractions: every enemy starts at 100, so 100 hp
            // fills the bar and 37 hp fills 0.37 of it.
            float hpPoints = enemy.GetComponent<Enemy>().hp / 100;
            hpBar.fillAmount = hpPoints;
        }

        if (!progressing)
        {
            storyTimer += Time.deltaTime;
        }

        // Story is reached only after progressing went false and a full second of frame time has
        // built up; Story then resets the timer.
        if (storyTimer >= 1)
        {
            Story();
        }
    }

    public void Left()
    {
        leftRigth[0].SetActive(false);
        leftRigth[1].SetActive(false);
        leftRigth[2].SetActive(false);

        TextBar.SetActive(false);
        for (int i = 0; i < levels.Length; i++) levels[i].SetActive(false);

        // Presses 0 to 6 show levels 0, 1, 1, 2, 2, 3 and 4 in turn, and from the eighth press on
        // every map stays hidden. combat is left as it is, so the next Story call shows the choice
        // buttons again.
        if (leftClicks == 0)
        {
            levels[0].SetActive(true);
            leftClicks+=1;
        }
        else if (leftClicks == 1)
        {
            levels[1].SetActive(true);
            leftClicks+=1;
        }
        else if (leftClicks == 2)
        {
            levels[1].SetActive(true);
            leftClicks+=1;
        }
        else if (leftClicks == 3)
        {
            levels[2].SetActive(true);
            leftClicks+=1;
        }
        else if (leftClicks == 4)
        {
            levels[2].SetActive(true);
            leftClicks+=1;
        }
        else if (leftClicks == 5)
        {
            levels[3].SetActive(true);
            leftClicks+=1;
        }
        else if (leftClicks == 6)
        {
            levels[4].SetActive(true);
            leftClicks+=1;
        }

        progressing = false;
    }

    public void Prorgress()
    {
        progressing = false;
    }

    public void Right()
    {
        leftRigth[0].SetActive(false);
        leftRigth[1].SetActive(false);
        leftRigth[2].SetActive(false);
        TextBar.SetActive(false);

        for (int i = 0; i < levels.Length; i++) levels[i].SetActive(false);


        // The first three presses show levels 1, 2 and 3; later presses leave every map hidden.
        if (rightClicks == 0)
        {
            levels[1].SetActive(true);
            rightClicks+=1;

        }
        else if (rightClicks == 1)
        {
            levels[2].SetActive(true);
            rightClicks+=1;
        }
        else if (rightClicks == 2)
        {
            levels[3].SetActive(true);
            rightClicks+=1;
        }

        progressing = false;
        // From now on Story takes its enemy branch and shows the dialogue for enemyEncounter once
        // the second has passed.
        combat = true;
    }

    /// <summary>
    /// Resetting storyTimer and setting progressing true stops Update from calling this again every
    /// frame; no encounter is asked for past the last Dialogue.
    /// </summary>
    public void Story()
    {
        progressing = true;
        storyTimer = 0;
        if (!combat)
        {
            TextBar.SetActive(true);
            leftRigth[0].SetActive(true);
            leftRigth[1].SetActive(true);
            leftRigth[2].SetActive(true);
        }
        else if (enemyEncounter < Dialogue.Length) SpawnStoryEnemy();
    }

    /// <summary>
    /// lvl must index levels, and every other map is hidden so one shows. EndCombat passes
    /// enemyEncounter+1, so after the third fight levels needs at least five entries.
    /// </summary>
    public void ChangeMap(int lvl)
    {
        for (int i = 0; i < levels.Length; i++) levels[i].SetActive(false);
        levels[lvl].SetActive(true);
    }

    /// <summary>
    /// Called from the MenuScript dialogue buttons; SetUpEnemy uses and then advances
    /// enemyEncounter, so this must run once per encounter.
    /// </summary>
    public void CombatStart()
    {
        SoundManager.Instance.PlaySound(2);
        hpBar.enabled = true;
        elementCombat.SetActive(true);
        enemy.SetActive(true);
        // Starts the six column drops that fill GameController's board.
        eleGenerator.StartGenerating();

        // An extraTime of 1 gives the first enemy 61 seconds, the second 51 and the third 41.
        SetUpEnemy(1);

        // Stops the scrolling backgrounds for the fight; EndCombat sets move back to true.
        foreach (var bg in bgs) bg.transform.GetChild(0).GetComponent<OffsetScroller>().move = false;

        timerText.enabled = true;
        timerOn = true;

        player.SetActive(true);
        storyEnemy.SetActive(false);
        storyPlayer.GetComponent<Animator>().SetBool("Walk", true);
        storyPlayer.SetActive(false);
    }

    /// <summary>
    /// enemyEncounter picks a fixed enemy, 0..2, each with a shorter timer (60, 50, 40 s plus
    /// extraTime). Any other value leaves the previous enemy and timer unchanged.
    /// </summary>
    void SetUpEnemy(float extraTime)
    {
        if (enemyEncounter == 0)
        {
            // GenerateEnemy takes hp, then the element that heals the enemy, then the element that
            // doubles damage: Earth tiles heal this first enemy and Metal tiles hit it twice as
            // hard.
            enemy.GetComponent<Enemy>().GenerateEnemy(100, Elements.Earth, Elements.Metal);
            enemy.GetComponent<SpriteRenderer>().sprite = enemiesSprites[0];
            timer = 60f + extraTime;
        }
        else if (enemyEncounter == 1)
        {
            enemy.GetComponent<Enemy>().GenerateEnemy(100, Elements.Water, Elements.Thunder);
            enemy.GetComponent<SpriteRenderer>().sprite = enemiesSprites[1];
            enemy.transform.rotation = new Quaternion(0, 180, 0, 0);
            timer = 50f + extraTime;
            timerText.enabled = true;
        }
        else if (enemyEncounter == 2)
        {
            enemy.GetComponent<Enemy>().GenerateEnemy(100, Elements.Darkness, Elements.Fire);
            enemy.GetComponent<SpriteRenderer>().sprite = enemiesSprites[2];
            enemy.transform.rotation = new Quaternion(0, 0, 0, 0);
            timer = 40f + extraTime;
        }

        enemyEncounter++;
    }

    /// <summary>
    /// Reads enemyEncounter before CombatStart advances it, so dialogue and animator match the
    /// enemy SetUpEnemy will build.
    /// </summary>
    public void SpawnStoryEnemy()
    {
        TextBar.SetActive(true);
        Dialogue[enemyEncounter].SetActive(true);

        foreach (var bg in bgs) bg.transform.GetChild(0).GetComponent<OffsetScroller>().move = false;

        storyEnemy.SetActive(true);
        storyPlayer.GetComponent<Animator>().SetBool("Walk", false);

        if (enemyEncounter == 0)
        {
            storyEnemy.transform.rotation = new Quaternion(0, 0, 0, 0);
            // Each story enemy gets an animator controller loaded from Resources by name; the
            // as-cast yields null if no controller of that name loads.
            storyEnemy.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Yuki") as RuntimeAnimatorController;
        }
        else if (enemyEncounter == 1)
        {
            storyEnemy.transform.rotation = new Quaternion(0, 180, 0, 0);
            storyEnemy.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Kappa") as RuntimeAnimatorController;
        }
        else if(enemyEncounter == 2)
        {
            storyEnemy.transform.rotation = new Quaternion(0, 0, 0, 0);
            storyEnemy.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Spider") as RuntimeAnimatorController;
        }
    }

    /// <summary>
    /// By now enemyEncounter was already advanced in SetUpEnemy, so the +1 picks the map after the
    /// one just fought.
    /// </summary>
    public void EndCombat()
    {
        // enemyEncounter is 0 only when no fight has been set up yet, as when H is pressed early.
        // After the first fight it is 1, so sound 6 plays; after later fights neither sound plays.
        if (enemyEncounter+1 == 1) SoundManager.Instance.PlaySound(1);
        if (enemyEncounter+1 == 2) SoundManager.Instance.PlaySound(6);

        elementCombat.SetActive(false);
        enemy.SetActive(false);
        eleGenerator.EndGenerating();
        foreach (var bg in bgs) bg.transform.GetChild(0).GetComponent<OffsetScroller>().move = true;

        timerOn = false;
        timerText.enabled = false;
        hpBar.enabled = false;

        player.SetActive(false);
        storyPlayer.SetActive(true);

        // Starts the one-second wait so Story runs again on the new map.
        progressing = false;
        // After the first fight this shows levels[2].
        ChangeMap(enemyEncounter+1);
        GetComponent<Sotry>().ContinueProgress();
    }

    public void ElementalAttack(Elements e, int count)
    {
        // effect is 0 for a plain hit, 1 when the element healed the enemy and 2 when it doubled
        // the damage; from CheckGrid, count is the run length, 3 to 5.
        int effect = enemy.GetComponent<Enemy>().TakesDamage(count , e);
        int hitIndex = Random.Range(0, hits.Length);
        // Integer Range excludes its upper bound, so hit markers land at whole-number x from 8 to
        // 16 and whole-number y from -4 to 9.
        float randomNumberX = Random.Range(8, 17);
        float randomNumberY = Random.Range(-4, 10);
        Vector3 randomPosition = new Vector3 (randomNumberX, randomNumberY, -2f);
        var hit = Instantiate(hits[hitIndex], randomPosition, Quaternion.identity);

        // Green marks a healed enemy and red marks a doubled hit; a plain hit keeps the prefab's
        // colour.
        if (effect == 1)
        {
            hit.GetComponent<SpriteRenderer>().color = Color.green;
        }
        else if (effect == 2)
        {
            hit.GetComponent<SpriteRenderer>().color = Color.red;
        }
    }

    public Elements CheckElement(string name)
    {
        // Any name other than "1" to "6" falls through to Darkness, the same result as "4".
        Elements el = Elements.Darkness;

        if (name == "1")
        {
            el = Elements.Earth;
        }
        else if (name == "2")
        {
            el = Elements.Fire;
        }
        else if (name == "3")
        {
            el = Elements.Metal;
        }
        else if (name == "4")
        {
            el = Elements.Darkness;
        }
        else if (name == "5")
        {
            el = Elements.Thunder;
        }
        else if (name == "6")
        {
            el = Elements.Water;
        }

        return el;
    }

    /// <summary>
    /// A serialized value for this field replaces the three-slot array; ElementalAttack picks any
    /// entry at random.
    /// </summary>
    [SerializeField]
    private GameObject[] hits = new GameObject[3];
}
