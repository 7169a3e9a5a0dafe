using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static, as Unity's is: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scene as its commands do: pressing buttons, clicking tiles,
/// pressing keys and letting time run.</summary>
public class GameTests
{
    // Boards, row 6 at the top, with CheckElement's digits: 1 Earth, 2 Fire, 3 Metal, 5 Thunder.
    static readonly string[] Calm = { "343434", "121212", "343434", "121212", "343434", "121212" };
    // Swapping row 1's third and fourth tiles makes a row of three Metal.
    static readonly string[] SwapToMetal = { "343434", "121212", "343434", "121212", "343434", "331312" };
    // Three Metal in row 6, three Earth in column 1.
    static readonly string[] MetalAndEarth = { "333434", "121212", "343434", "121212", "143434", "121212" };

    /// <summary>
    /// The scene under test, replaced whenever ToStory or a test calls GameScene.Build, so every
    /// helper below that reads it needs one of those to have run first.
    /// </summary>
    GameScene game;

    /// <summary>
    /// activeInHierarchy, so an object counts as hidden when it or any parent is inactive.
    /// </summary>
    bool Shown(string name) => game.Find(name).activeInHierarchy;

    /// <summary>
    /// A button's caption is read from the Text on its first child, so every Label check depends on
    /// that child order.
    /// </summary>
    string Label(string button) => game.Find(button).transform.GetChild(0).GetComponent<Text>().text;

    string Passage() => game.Find("Story Text").GetComponent<Text>().text;

    /// <summary>
    /// Objects without an AudioSource give null, which fails the == true test and drops them out.
    /// The tests compare the whole array, which also checks that no other sound plays.
    /// </summary>
    string[] Playing() => Engine.Objects.Where(g => g.GetComponent<AudioSource>()?.isPlaying == true).Select(g => g.name).ToArray();

    /// <summary>
    /// Only Level 0 to Level 4 are checked, and an empty array means none of them is shown.
    /// </summary>
    int[] LevelsShown() => Enumerable.Range(0, 5).Where(i => Shown("Level " + i)).ToArray();

    Enemy TheEnemy() => game.Find("Enemy").GetComponent<Enemy>();

    Text Timer() => game.Find("Timer").GetComponent<Text>();

    /// <summary>
    /// The OffsetScroller sits on the first child of Background 1 or 2, not on the background
    /// object itself.
    /// </summary>
    OffsetScroller Scroller(int background) => game.Find("Background " + background).transform.GetChild(0).GetComponent<OffsetScroller>();

    float Offset(int background) => Scroller(background).GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex").x;

    /// <summary>
    /// Snapshots the current children of Tiles. Tiles removed later stay in an earlier snapshot,
    /// which is how the tests check removed tiles against null.
    /// </summary>
    Transform[] Tiles() => game.Find("Tiles").transform.Cast<Transform>().ToArray();

    /// <summary>
    /// First throws when no tile holds that row and column.
    /// </summary>
    Transform Tile(int row, int column) => Tiles().First(t => t.GetComponent<ElementLocation>().row == row && t.GetComponent<ElementLocation>().column == column);

    void Choose(string button)
    {
        Assert.True(game.Press(button));
        // 1.1 s passes the one-second delay before the next passage or choices show, which
        // IntroLeadsIntoTheStoryASecondAfterItsLastPage brackets between 0.9 s and 1.1 s.
        game.Wait(1.1f);
    }

    void ToStory()
    {
        // Start and three Next presses page through Intro 1 to 3, and the last page starts the
        // story.
        game = GameScene.Build();
        game.Press("Start");
        for (int i = 0; i < 3; i++) game.Press("Next");
        game.Wait(1.1f);
    }

    void ToMountain()
    {
        ToStory();
        // The first Continue shows the Forest and Mountains choice, and the second takes
        // Mountains, after which Level 1 is shown.
        Choose("Continue");
        Choose("Continue");
    }

    /// <summary>Starts fight n from its encounter; the seed fills the board with no runs.</summary>
    void Fight(int n)
    {
        // Reseeding right before the press makes the generated board the same on every run. After
        // the 3.5 s wait the 61 s timer reads 00:57.
        UnityEngine.Random.InitState(1);
        Assert.True(game.Press("Fight " + n));
        game.Wait(3.5f);
    }

    /// <summary>Starts fight n, ends it with key H and waits the second the story takes.</summary>
    void SkipFight(int n)
    {
        Fight(n);
        game.Key(KeyCode.H);
        game.Wait(1.1f);
    }

    void ToFirstFight()
    {
        ToMountain();
        // Continue on the mountain passage shows Encounter 1, whose Fight 1 button Fight presses.
        // The enemy is Earth-strong and Metal-weak with 100 hp.
        game.Press("Continue");
        Fight(1);
    }

    /// <summary>Names each tile, as ElementGenerator does, by the element its place has.</summary>
    void SetBoard(string[] rows)
    {
        foreach (var tile in Tiles())
        {
            var place = tile.GetComponent<ElementLocation>();
            // rows[0] is row 6 and columns count from 1. With SwapToMetal, the tile at row 1,
            // column 3 gets rows[5][2], '1'. The tile in column 4 gets '3', so swapping them lines
            // up Metal in columns 1 to 3.
            tile.gameObject.name = rows[6 - place.row][place.column - 1].ToString();
        }
    }

    void Swap(int row, int column, int row2, int column2)
    {
        // ColumnX and RowY are indexed from 0, so column 1 is ColumnX[0].
        game.Click(GameScene.ColumnX[column - 1], GameScene.RowY[row - 1]);
        game.Click(GameScene.ColumnX[column2 - 1], GameScene.RowY[row2 - 1]);
        // 0.45 s is long enough for the swap to finish moving before the tests read positions or
        // hp.
        game.Wait(0.45f);
    }

    [Fact]
    public void TitleSoundPlaysAndStartShowsTheIntro()
    {
        game = GameScene.Build();
        Assert.Equal(new[] { "Sound 0" }, Playing());
        Assert.True(game.Press("Start"));
        Assert.False(Shown("Menu"));
        Assert.True(Shown("Intro 1"));
        Assert.Equal(new[] { "Sound 5" }, Playing());
    }

    [Fact]
    public void IntroLeadsIntoTheStoryASecondAfterItsLastPage()
    {
        game = GameScene.Build();
        game.Press("Start");
        game.Press("Next");
        // Each Next hides the current page and shows the following one.
        Assert.Equal((false, true), (Shown("Intro 1"), Shown("Intro 2")));
        game.Press("Next");
        Assert.Equal((false, true), (Shown("Intro 2"), Shown("Intro 3")));
        game.Press("Next");
        Assert.Equal((false, false, true), (Shown("Dialogue"), Shown("Part"), Shown("Game")));
        // The passage is still hidden 0.9 s after the last page and shown by 1.1 s.
        game.Wait(0.9f);
        Assert.False(Shown("Story Text"));
        game.Wait(0.2f);
        Assert.StartsWith("You open your eyes", Passage());
        Assert.True(Shown("Continue"));
    }

    [Fact]
    public void ForestBridgeAndWebbedChoicesShowTheirPassages()
    {
        ToStory();
        game.Press("Continue");
        // Right after Continue, both the button and the passage hide until the next passage comes
        // a second later.
        Assert.False(Shown("Continue") || Shown("Story Text"));
        game.Wait(1.1f);
        Assert.Equal(("Forest", "Mountains"), (Label("Left"), Label("Continue")));
        Choose("Left");
        Assert.Contains("fallen tree", Passage());
        Assert.Equal(("Yes", "No"), (Label("Left"), Label("Right")));
        Choose("Right");
        Assert.Contains("climb over", Passage());
        Assert.Equal(("No", "Yes"), (Label("Left"), Label("Right")));
        Choose("Right");
        Assert.Contains("base of a mountain", Passage());
        // The Forest road also ends at the first encounter's level.
        Assert.Equal(new[] { 1 }, LevelsShown());

        game.Press("Continue");
        SkipFight(1);
        Assert.Equal(("Bridge", "Riverbank"), (Label("Left"), Label("Continue")));
        Choose("Left");
        Assert.Contains("towards the bridge", Passage());

        game.Press("Continue");
        SkipFight(2);
        Assert.Equal(("Glowing entrance", "Webbed etnrance"), (Label("Left"), Label("Continue")));
        Choose("Continue");
        Assert.Contains("covered in webs", Passage());
    }

    [Fact]
    public void ContinueAfterMountainRiverbankAndGlowingPassagesBringsTheEncounters()
    {
        ToMountain();
        Assert.Equal(new[] { 1 }, LevelsShown());
        string[] controllers = { "Yuki", "Kappa", "Spider" };
        // Each pass shows encounter n and checks its animator controller, then skips the fight and
        // takes the road to the next encounter. That road is Riverbank, the Continue button, after
        // fight 1 and Glowing entrance, the Left button, after fight 2. The third pass stops
        // before fighting.
        for (int n = 1; n <= 3; n++)
        {
            game.Press("Continue");
            Assert.True(Shown("Encounter " + n) && Shown("TextBar") && Shown("Story Enemy"));
            Assert.Equal(controllers[n - 1], game.Find("Story Enemy").GetComponent<Animator>().runtimeAnimatorController.name);
            if (n == 3) break;
            SkipFight(n);
            Choose(n == 1 ? "Continue" : "Left");
            Assert.Contains(n == 1 ? "alongside the riverbank" : "follow the faint glow", Passage());
        }
    }

    [Fact]
    public void FightButtonStartsTheFight()
    {
        ToMountain();
        game.Press("Continue");
        Assert.True(game.Press("Fight 1"));
        Assert.False(Shown("Encounter 1") || Shown("Story Player"));
        Assert.Equal(new[] { "Sound 2" }, Playing());
        // Timer and HpBar are checked through the components' enabled flags, not through their
        // objects being active.
        Assert.True(Shown("Board") && Shown("Enemy") && Timer().enabled && game.Find("HpBar").GetComponent<Image>().enabled);
        Assert.Equal(100, TheEnemy().hp);
        // The 61 s timer reads 00:61 at the moment of the press, before any time passes.
        Assert.Equal("00:61", Timer().text);
        // Neither background scrolls during a fight.
        Assert.All(new[] { 1, 2 }, i => Assert.False(Scroller(i).move));
    }

    [Fact]
    public void EncountersBringEarthWaterAndDarknessEnemiesWithShorterTimers()
    {
        ToStory();
        // CombatStart is called straight on the Manager's Combat, and each call after an EndCombat
        // brings the next enemy from the table. Each row holds the strong element, the weak
        // element, the starting timer seconds and the y rotation.
        var combat = game.Find("Manager").GetComponent<Combat>();
        var enemies = new[]
        {
            (Combat.Elements.Earth, Combat.Elements.Metal, 61f, 0f),
            (Combat.Elements.Water, Combat.Elements.Thunder, 51f, 180f),
            (Combat.Elements.Darkness, Combat.Elements.Fire, 41f, 0f),
        };
        foreach (var (strong, weak, seconds, turn) in enemies)
        {
            combat.CombatStart();
            game.Wait(0.02f);
            Assert.Equal($"00:{seconds}", Timer().text);
            // The Water enemy has a rotation.y of 180, and the other two have 0.
            Assert.Equal(turn, TheEnemy().transform.rotation.y);
            // With zero damage only the result codes are compared: 1 for a hit in the enemy's
            // strong element and 2 for its weak one.
            // EnemyTakesDoubleFromItsWeaknessAndHealsTwoFromItsStrength also shows 0 for a neutral
            // hit.
            Assert.Equal((1, 2), (TheEnemy().TakesDamage(0, strong), TheEnemy().TakesDamage(0, weak)));
            combat.EndCombat();
        }
    }

    [Fact]
    public void TilesFillSixAColumnAndSwapOnlyWithASideNeighbour()
    {
        ToMountain();
        game.Press("Continue");
        UnityEngine.Random.InitState(1);
        game.Press("Fight 1");
        // Six tiles exist 0.45 s after the press and twelve 0.1 s later, so the tiles arrive six
        // at a time.
        game.Wait(0.45f);
        Assert.Equal(6, Tiles().Length);
        game.Wait(0.1f);
        Assert.Equal(12, Tiles().Length);
        game.Wait(3);
        var places = Tiles().Select(t => t.GetComponent<ElementLocation>()).ToArray();
        // 36 distinct (row, column) pairs cover the whole six by six board.
        Assert.Equal(36, places.Select(p => (p.row, p.column)).Distinct().Count());
        // Each tile rests on the centre of its row and column.
        Assert.All(places, p => Assert.Equal(new Vector2(GameScene.ColumnX[p.column - 1], GameScene.RowY[p.row - 1]), (Vector2)p.transform.position));

        SetBoard(Calm);
        var (first, second) = (Tile(1, 1), Tile(1, 2));
        Swap(1, 1, 1, 2);
        // Side neighbours trade both their x positions and their column numbers.
        Assert.Equal((GameScene.ColumnX[1], GameScene.ColumnX[0]), (first.position.x, second.position.x));
        Assert.Equal((2, 1), (first.GetComponent<ElementLocation>().column, second.GetComponent<ElementLocation>().column));
        var before = Tiles().Select(t => t.position).ToArray();
        // Columns 1 and 3 are two apart, and row 3 column 2 is diagonal to row 2 column 1, so
        // neither swap moves a tile. Calm holds no run, so nothing else moves either.
        Swap(2, 1, 2, 3);
        Swap(2, 1, 3, 2);
        Assert.Equal(before, Tiles().Select(t => t.position));

        SetBoard(SwapToMetal);
        // The two Metal tiles in columns 1 and 2, plus the Metal tile that moves from column 4
        // into column 3, make the run.
        var run = new[] { Tile(1, 1), Tile(1, 2), Tile(1, 4) };
        Swap(1, 3, 1, 4);
        Assert.All(run, tile => Assert.True(tile == null));
        game.Wait(2);
        // Two seconds later each column is back to six tiles.
        Assert.All(Enumerable.Range(1, 6), column => Assert.Equal(6, Tiles().Count(t => t.GetComponent<ElementLocation>().column == column)));
        // The settled board is scanned every frame, and its tables hold that board's six rows alone.
        var rowsTable = typeof(GameController).GetField("rows", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.Equal(6, ((System.Collections.IList)rowsTable.GetValue(game.Find("Board").GetComponent<GameController>())).Count);
    }

    [Theory]
    [InlineData(false, 0)]
    [InlineData(false, 3)]
    [InlineData(false, 4)]
    [InlineData(false, 5)]
    [InlineData(true, 3)]
    [InlineData(true, 4)]
    [InlineData(true, 5)]
    public void ARunOfThreeToFiveIsRemovedAndAttacksOnceByItsLength(bool inColumn, int length)
    {
        ToFirstFight();
        // Length 0 is the control case: with no run nothing is removed and hp stays 100.
        var rows = Calm.Select(r => r.ToCharArray()).ToArray();
        for (int i = 0; i < length; i++)
            if (inColumn) rows[5 - i][0] = '5';
            else rows[5][i] = '5';
        SetBoard(rows.Select(r => new string(r)).ToArray());
        game.Wait(0.02f);
        Assert.Equal(36 - length, Tiles().Length);
        Assert.Equal(100 - length, TheEnemy().hp);
    }

    [Fact]
    public void RunsHitTheEnemyByItsWeaknessAndStrength()
    {
        ToFirstFight();
        SetBoard(MetalAndEarth);
        game.Wait(0.05f);
        // Row 6's Metal run hits the weakness for double, 3 × 2 = 6. Column 1's three Earth tiles
        // in rows 1 to 3 hit the strength for 3 and heal 2, leaving 93.
        Assert.Equal(100 - 6 - 3 + 2, TheEnemy().hp);
        // The bar fills by hp out of 100, so 93 hp gives 0.93.
        Assert.Equal(0.93f, game.Find("HpBar").GetComponent<Image>().fillAmount, 3);
        var hits = Engine.Objects.Where(g => g.GetComponent<HitRemover>() != null && g.activeInHierarchy).ToArray();
        // One marker per run, one green and one red. Sorting by the red channel fixes their order
        // for the comparison.
        Assert.Equal(new[] { Color.green, Color.red }, hits.Select(h => h.GetComponent<SpriteRenderer>().color).OrderBy(c => c.r));
        game.Wait(0.5f);
        Assert.All(hits, hit => Assert.True(hit == null));
    }

    [Fact]
    public void WinsBySwapOrFallMoveOnToTheNextFightAndTheEnding()
    {
        ToFirstFight();
        SetBoard(SwapToMetal);
        // 5 hp is within the 6 that the Metal run deals to the Metal-weak first enemy, so the swap
        // wins.
        TheEnemy().hp = 5;
        Swap(1, 3, 1, 4);
        // Winning removes every tile at once.
        Assert.Empty(Tiles());
        Assert.False(Shown("Enemy") || Timer().enabled);
        // Background 1 scrolls again once the fight is won.
        Assert.True(Scroller(1).move);
        Assert.Equal(new[] { 2 }, LevelsShown());
        game.Wait(1.1f);
        Assert.Contains("foggy river", Passage());

        Choose("Left");
        game.Press("Continue");
        Fight(2);
        SetBoard(SwapToMetal);
        // The second enemy is Water-strong and Thunder-weak, so Metal is neutral and deals 3,
        // exactly its hp.
        TheEnemy().hp = 3;
        Swap(1, 3, 1, 4);
        Assert.False(Shown("Enemy"));
        Assert.Equal(new[] { 3 }, LevelsShown());

        game.Wait(1.1f);
        Choose("Left");
        game.Press("Continue");
        Fight(3);
        // The third enemy is Darkness-strong and Fire-weak, so the Metal and Earth runs deal 6
        // with no swap made, well past its 1 hp.
        TheEnemy().hp = 1;
        SetBoard(MetalAndEarth);
        game.Wait(0.05f);
        Assert.False(Shown("Enemy"));
        game.Wait(1.1f);
        Assert.True(Shown("Ending Screen") && Shown("Normal Ending"));
        Assert.Equal(new[] { "Sound 4" }, Playing());
    }

    [Fact]
    public void TimerRunningOutIsGameOver()
    {
        ToFirstFight();
        // 61 − 3.5 = 57.5 shows as 00:57, and a second later 56.5 shows as 00:56, so the display
        // drops the fraction.
        Assert.Equal("00:57", Timer().text);
        game.Wait(1);
        Assert.Equal("00:56", Timer().text);
        Assert.True(Shown("Game"));
        // 58 more seconds takes the clock past zero.
        game.Wait(58);
        Assert.True(Shown("Ending Screen") && Shown("Game Over"));
        Assert.False(Shown("Game"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { "Sound 3" }, Playing());
    }

    [Fact]
    public void KeyHEndsAFightMidSwapAndTheNextFightSwaps()
    {
        ToFirstFight();
        SetBoard(Calm);
        // The two clicks start a swap of row 1's first two tiles, and H comes 0.1 s in, before the
        // swap finishes.
        game.Click(GameScene.ColumnX[0], GameScene.RowY[0]);
        game.Click(GameScene.ColumnX[1], GameScene.RowY[0]);
        game.Wait(0.1f);
        game.Key(KeyCode.H);
        Assert.False(Shown("Board") || Shown("Enemy") || Timer().enabled);
        Assert.Equal(new[] { 2 }, LevelsShown());

        game.Wait(1.1f);
        Choose("Left");
        game.Press("Continue");
        Fight(2);
        SetBoard(SwapToMetal);
        Swap(1, 3, 1, 4);
        // 97 shows a swap still works in the next fight after the interrupted one: three neutral
        // Metal tiles against the Water enemy.
        Assert.Equal(97, TheEnemy().hp);
    }

    [Fact]
    public void PathChoiceComesASecondAfterAFightAndRightBringsTheNextEncounterOnce()
    {
        ToFirstFight();
        game.Key(KeyCode.H);
        game.Wait(0.9f);
        // The path choice appears between 0.9 s and 1.1 s after the fight ends.
        Assert.False(Shown("Path Left"));
        game.Wait(0.2f);
        Assert.True(Shown("Path Left") && Shown("Path Right") && Shown("Path Prompt") && Shown("TextBar"));
        // Path Left hides the choice, shows Level 0 and offers the choice again a second later.
        game.Press("Path Left");
        Assert.False(Shown("Path Left"));
        Assert.Equal(new[] { 0 }, LevelsShown());
        game.Wait(1.1f);
        Assert.True(Shown("Path Left"));

        // Path Right shows Level 1 and, a second later, Encounter 2 with no path choice.
        game.Press("Path Right");
        Assert.Equal(new[] { 1 }, LevelsShown());
        game.Wait(1.1f);
        Assert.True(Shown("Encounter 2"));
        Assert.False(Shown("Path Left"));
        game.Press("Fight 2");
        game.Wait(1.1f);
        // Pressing Fight 2 hides Encounter 2 and does not also bring Encounter 3.
        Assert.False(Shown("Encounter 2") || Shown("Encounter 3"));
    }

    [Fact]
    public void AfterPathRightAllThreeFightsStillEndTheStoryWithNoError()
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            ToFirstFight();
            game.Key(KeyCode.H);
            game.Wait(1.1f);
            Choose("Path Right");
            for (int n = 2; n <= 3; n++)
            {
                Choose("Left");
                game.Press("Continue");
                SkipFight(n);
            }
            Assert.True(Shown("Normal Ending"));
            Assert.DoesNotContain("Exception", output.ToString());
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    [Fact]
    public void PathClicksPickTheLevelByTheirCount()
    {
        ToStory();
        var combat = game.Find("Manager").GetComponent<Combat>();
        var left = new List<int[]>();
        var right = new List<int[]>();
        // Left and Right are called straight on Combat with no waits between calls. Right's
        // expected levels are checked after the eight Left calls, and an empty array means none of
        // Level 0 to 4 is shown.
        for (int i = 0; i < 8; i++)
        {
            combat.Left();
            left.Add(LevelsShown());
        }
        for (int i = 0; i < 4; i++)
        {
            combat.Right();
            right.Add(LevelsShown());
        }
        Assert.Equal(new[] { new[] { 0 }, new[] { 1 }, new[] { 1 }, new[] { 2 }, new[] { 2 }, new[] { 3 }, new[] { 4 }, new int[0] }, left);
        Assert.Equal(new[] { new[] { 1 }, new[] { 2 }, new[] { 3 }, new int[0] }, right);
    }

    [Fact]
    public void BackgroundsScrollWhileWalkingHoldInAFightAndResetWhenHidden()
    {
        ToStory();
        // While the story walks, Background 2's offset rises and Background 1's falls.
        var (forward, backward) = (Offset(2), Offset(1));
        game.Wait(0.5f);
        Assert.True(Offset(2) > forward && Offset(1) < backward);
        Choose("Continue");
        Choose("Continue");
        game.Press("Continue");
        Fight(1);
        (forward, backward) = (Offset(2), Offset(1));
        game.Wait(0.5f);
        // During the fight both offsets hold still.
        Assert.Equal((forward, backward), (Offset(2), Offset(1)));
        // 60 more seconds run out the timer, and the hidden backgrounds are reset to offset 0.
        game.Wait(60);
        Assert.Equal((0f, 0f), (Offset(1), Offset(2)));
    }

    [Fact]
    public void StoryPlayerBobsAroundItsStartHeight()
    {
        ToStory();
        var player = game.Find("Story Player").transform;
        var heights = new List<float>();
        // Two seconds at 60 frames a second. The height peaks near -1.7 and bottoms near -2.3, a
        // swing of 0.3 either side of -2.
        for (int i = 0; i < 120; i++)
        {
            game.Wait(1 / 60f);
            heights.Add(player.position.y);
        }
        Assert.InRange(heights.Max(), -1.71f, -1.69f);
        Assert.InRange(heights.Min(), -2.31f, -2.29f);
    }

    [Fact]
    public void EachSoundCueStopsTheOthers()
    {
        ToMountain();
        // The mountain passage plays Sound 7 alone, and pressing Fight 1 leaves only Sound 2
        // playing.
        Assert.Equal(new[] { "Sound 7" }, Playing());
        game.Press("Continue");
        game.Press("Fight 1");
        Assert.Equal(new[] { "Sound 2" }, Playing());
    }

    [Theory]
    [InlineData(Combat.Elements.Earth, Combat.Elements.Metal, Combat.Elements.Metal, 94, 2)]
    [InlineData(Combat.Elements.Earth, Combat.Elements.Metal, Combat.Elements.Earth, 99, 1)]
    [InlineData(Combat.Elements.Earth, Combat.Elements.Metal, Combat.Elements.Fire, 97, 0)]
    [InlineData(Combat.Elements.Fire, Combat.Elements.Fire, Combat.Elements.Fire, 96, 1)]
    public void EnemyTakesDoubleFromItsWeaknessAndHealsTwoFromItsStrength(Combat.Elements strong, Combat.Elements weak, Combat.Elements element, float hp, int result)
    {
        // Builds a lone Enemy on a bare GameObject after Engine.Reset, with no scene. Worked rows
        // with 3 damage: Metal against a Metal weakness takes 6 (94, code 2). Earth against an
        // Earth strength takes 3 and heals 2 (99, code 1). Fire against neither takes 3 (97, code
        // 0). Fire as both strength and weakness takes 6 and heals 2 (96) and gives code 1.
        Engine.Reset();
        var enemy = new GameObject().AddComponent<Enemy>();
        enemy.GenerateEnemy(100, strong, weak);
        Assert.Equal(result, enemy.TakesDamage(3, element));
        Assert.Equal(hp, enemy.hp);
    }

    [Theory]
    [InlineData("1", Combat.Elements.Earth)]
    [InlineData("2", Combat.Elements.Fire)]
    [InlineData("3", Combat.Elements.Metal)]
    [InlineData("4", Combat.Elements.Darkness)]
    [InlineData("5", Combat.Elements.Thunder)]
    [InlineData("6", Combat.Elements.Water)]
    [InlineData("9", Combat.Elements.Darkness)]
    public void TileNamesMapOntoElements(string name, Combat.Elements element)
    {
        // Digits 1 to 6 map onto the six elements, and 9 gives Darkness, as 4 does.
        Engine.Reset();
        Assert.Equal(element, new GameObject().AddComponent<Combat>().CheckElement(name));
    }
}
