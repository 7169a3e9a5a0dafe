/*
 * Builds the game's whole scene in code on an emptied engine and wires the scripts' fields by
 * reflection. It then loads the scene and runs one frame, so the active scripts have had Awake and
 * Start. Objects made inactive, such as Game, Dialogue and Prefabs, are woken only when something
 * activates them. The instance methods then drive play: each press, click or key is followed by
 * one frame, and a wait runs 60 frames per second of waiting. The static board coordinates are
 * shared with Program, which matches tiles against them when it prints the board.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part: builds the game's scene in code (there is no scene file), sets the scripts'
/// fields as Unity's loader does, loads it, and plays it by pressing buttons, clicking, pressing
/// keys and letting time run. Art and text are blank placeholders: an object's name is its text.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Tile centres are 1.5 apart, the size of the tile collider, which gives a 6 by 6 grid. Column
    /// x runs from -9 to -1.5 and row y from -4.5 to 3, so the grid's centre is (-5.25, -0.75),
    /// where the Area box sits.
    /// </summary>
    public static readonly float[] ColumnX = { -9, -7.5f, -6, -4.5f, -3, -1.5f };
    public static readonly float[] RowY = { -4.5f, -3, -1.5f, 0, 1.5f, 3 };
    /// <summary>
    /// Each name becomes a child of Images whose sprite carries the same name.
    /// </summary>
    public static readonly string[] Elements = { "Earth", "Fire", "Metal", "Darkness", "Thunder", "Water" };

    /// <summary>A fresh scene, loaded, after its first frame.</summary>
    public static GameScene Build()
    {
        // Reset comes first because every new GameObject adds itself to the engine's scene, and
        // Press and Find would also search a leftover scene.
        Engine.Reset();
        var camera = Make("Main Camera").AddComponent<Camera>();
        var sounds = Make("SoundManager");
        sounds.AddComponent<SoundManager>();
        for (int i = 0; i < 8; i++) Make("Sound " + i, sounds).AddComponent<AudioSource>();

        var menuObject = Make("Menu");
        var menu = menuObject.AddComponent<MenuScript>();
        MakeButton("Start", menuObject, menu.PressStart);
        var part = Make("Part");
        var dialogue = Make("Dialogue", active: false);
        var intro = Enumerable.Range(1, 3).Select(i => MakeText("Intro " + i, dialogue, i == 1)).ToArray();
        MakeButton("Next", dialogue, menu.PressNext);

        var manager = Make("Manager");
        var combat = manager.AddComponent<Combat>();
        var story = manager.AddComponent<Sotry>();

        var game = Make("Game", active: false);
        var levels = Enumerable.Range(0, 5).Select(i => Make("Level " + i, game, i == 0)).ToArray();
        // The first background gets rightToLeft false and the second true; i numbers their names
        // Background 1 and 2.
        var backgrounds = new[] { false, true }.Select((rightToLeft, i) =>
        {
            var background = Make("Background " + (i + 1), game);
            var scroller = Make("Scroller", background);
            scroller.AddComponent<MeshRenderer>();
            var offset = scroller.AddComponent<OffsetScroller>();
            offset.scrolSpeed = 0.1f;
            offset.rightToLeft = rightToLeft;
            return background;
        }).ToArray();
        var storyPlayer = Make("Story Player", game, x: 8, y: -2);
        storyPlayer.AddComponent<Animator>();
        storyPlayer.AddComponent<PlayerController>();
        var storyEnemy = Make("Story Enemy", game, false, 12, -2);
        storyEnemy.AddComponent<Animator>();
        var player = Make("Player", game, false, 8, -2);
        player.AddComponent<Player>();
        var enemy = Make("Enemy", game, false, 12, 2);
        enemy.AddComponent<Enemy>();
        enemy.AddComponent<SpriteRenderer>();

        var board = Make("Board", game, false);
        var controller = board.AddComponent<GameController>();
        var generator = board.AddComponent<ElementGenerator>();
        var spawners = Make("Spawners", board);
        // The spawners are named 1 to 6, one above each column at y 6, which is higher than the
        // top row at 3.
        for (int i = 0; i < 6; i++) Make((i + 1).ToString(), spawners, x: ColumnX[i], y: 6);
        var tiles = Make("Tiles", board);
        var images = Make("Images", board);
        foreach (var element in Elements) Make(element, images).AddComponent<SpriteRenderer>().sprite = new Sprite { name = element };
        var columns = Make("C", board);
        // Each column trigger is 1.5 wide and 9 tall and is centred at y -0.75, so it spans all
        // six rows from -5.25 to 3.75; the row triggers below are the same boxes turned on their
        // side.
        for (int i = 0; i < 6; i++) MakeBox((i + 1).ToString(), columns, ColumnX[i], -0.75f, 1.5f, 9, true);
        var rows = Make("R", board);
        for (int i = 0; i < 6; i++) MakeBox((i + 1).ToString(), rows, -5.25f, RowY[i], 9, 1.5f, true);
        MakeBox("Area", Make("Grid", board), -5.25f, -0.75f, 9, 9, true);
        // Floor is solid. It is centred at -5.75 and 1 tall, so its top at -5.25 meets the bottom
        // of a 1.5 tile centred on the lowest row at -4.5.
        MakeBox("Floor", board, -5.25f, -5.75f, 9, 1, false);

        var timer = MakeText("Timer", game);
        // The timer text starts disabled, and Program prints only enabled texts.
        timer.GetComponent<Text>().enabled = false;
        var hpBar = Make("HpBar", game).AddComponent<Image>();
        hpBar.enabled = false;
        var textBar = Make("TextBar", game, false);
        var textBox = Make("TextBox", game, false);
        var storyText = MakeText("Story Text", game, false);
        // Each story button gets a child text with its own name, which the screen print shows
        // beside the button.
        var storyButtons = new Action[] { story.LeftButton, story.RightButton, story.ContinueBtn }.Select((press, i) =>
        {
            var button = MakeButton(new[] { "Left", "Right", "Continue" }[i], game, press, false);
            MakeText(button.name, button);
            return button;
        }).ToArray();
        var pathChoice = new[] { MakeButton("Path Left", game, menu.Left, false), MakeButton("Path Right", game, menu.Right, false), MakeText("Path Prompt", game, false) };
        var fights = new Action[] { menu.JiaAkka, menu.Kappa, menu.KillItWithFire };
        // Fight i sits inside Encounter i and calls fights[i - 1]. It is active itself, but Press
        // finds it only once its encounter is shown.
        var encounters = Enumerable.Range(1, 3).Select(i =>
        {
            var encounter = MakeText("Encounter " + i, game, false);
            MakeButton("Fight " + i, encounter, fights[i - 1]);
            return encounter;
        }).ToArray();

        var endingScreen = Make("Ending Screen", active: false);
        var gameOver = MakeText("Game Over", endingScreen, false);
        var normalEnding = MakeText("Normal Ending", endingScreen, false);

        // Prefabs is inactive, so the Tile and Hit templates never wake, collide or get hit by a
        // raycast. An Instantiate copy keeps its own active flag but has no parent, so it is live
        // at once.
        var prefabs = Make("Prefabs", active: false);
        var tile = Make("Tile", prefabs);
        tile.AddComponent<SpriteRenderer>();
        // The collider is 1.5 square, the grid spacing, so neighbouring tiles meet edge to edge
        // and do not count as overlapping.
        tile.AddComponent<Rigidbody2D>().isKinematic = true;
        tile.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
        tile.AddComponent<ElementLocation>();
        var hits = Enumerable.Range(1, 3).Select(i =>
        {
            var hit = Make("Hit " + i, prefabs);
            hit.AddComponent<SpriteRenderer>();
            hit.AddComponent<HitRemover>();
            return hit;
        }).ToArray();

        // Every field name must exist on the script's type. GetField gives null for an unknown
        // name, and calling SetValue on that null throws, which ends Build.
        Set(menu, "game", game);
        Set(menu, "part", part);
        Set(menu, "dialogue", dialogue);
        Set(menu, "text", intro);
        Set(menu, "speech", encounters);
        Set(menu, "texti", textBar);
        Set(menu, "combat", combat);
        Set(menu, "story", story);

        Set(combat, "enemy", enemy);
        Set(combat, "elementCombat", board);
        Set(combat, "player", player);
        Set(combat, "eleGenerator", generator);
        Set(combat, "timerText", timer.GetComponent<Text>());
        Set(combat, "hpBar", hpBar);
        Set(combat, "enemiesSprites", Enumerable.Range(1, 3).Select(i => new Sprite { name = "Enemy " + i }).ToArray());
        Set(combat, "storyPlayer", storyPlayer);
        Set(combat, "storyEnemy", storyEnemy);
        Set(combat, "Dialogue", encounters);
        Set(combat, "levels", levels);
        Set(combat, "bgs", backgrounds);
        Set(combat, "hits", hits);
        combat.TextBar = textBar;
        combat.leftRigth = pathChoice;

        Set(story, "leftBtn", storyButtons[0]);
        Set(story, "rightBtn", storyButtons[1]);
        Set(story, "continueBtn", storyButtons[2]);
        Set(story, "TextBox", textBox);
        Set(story, "text", storyText);
        Set(story, "GameOber", gameOver);
        Set(story, "NormEdn", normalEnding);
        Set(story, "EndingScreen", endingScreen);
        Set(story, "Game", game);

        Set(controller, "raycam", camera);
        Set(controller, "elements", tiles.transform);
        // 1 << 8 is 256, a mask that holds only layer 8.
        Set(controller, "mask", (LayerMask)(1 << 8));
        Set(controller, "eleGenerator", generator);

        Set(generator, "ElementsTemplate", tile);
        Set(generator, "spawnerHolder", spawners.transform);
        Set(generator, "elementParent", tiles.transform);
        Set(generator, "imagesHolder", images.transform);

        // Load comes after every Set so that Awake already sees the wired fields. The frame then
        // gives the active scripts Start and one Update.
        Engine.Load();
        Engine.Frame();
        return new GameScene();
    }

    /// <summary>Presses a button that is on screen and runs one frame; false when there is none.</summary>
    public bool Press(string name)
    {
        // Objects are searched in creation order, and only those shown in the hierarchy count. A
        // button under an inactive parent is not found, even if the button itself is active.
        var button = Engine.Objects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null) return false;
        button.onClick.Invoke();
        Engine.Frame();
        return true;
    }

    /// <summary>Clicks the left mouse button at a screen point and runs one frame.</summary>
    public void Click(float x, float y)
    {
        // The click lasts one frame, since the engine clears input at the end of each frame. The
        // stub camera maps screen to world one to one, so x and y are world coordinates.
        Engine.Click(new Vector3(x, y, 0));
        Engine.Frame();
    }

    /// <summary>Presses a key and runs one frame.</summary>
    public void Key(KeyCode key)
    {
        Engine.PressKey(key);
        Engine.Frame();
    }

    /// <summary>Lets that many seconds of frames run.</summary>
    public void Wait(float seconds)
    {
        // The count rounds to whole frames: 0.5 s gives 30 frames, and 0.025 s gives 1.5, which
        // rounds to 2. Each frame adds timeScale/60 to game time, so game time matches the seconds
        // asked for only at timeScale 1.
        for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame();
    }

    /// <summary>The first object of that name, shown or not.</summary>
    public GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name);

    /// <summary>
    /// SetActive comes after SetParent so that the activeInHierarchy check sees the parent; before
    /// Engine.Load it wakes nothing. The position is set directly as a world position.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent?.transform);
        gameObject.transform.position = new Vector3(x, y, 0);
        gameObject.SetActive(active);
        return gameObject;
    }

    static GameObject MakeText(string name, GameObject parent, bool active = true)
    {
        var gameObject = Make(name, parent, active);
        gameObject.AddComponent<Text>().text = name;
        return gameObject;
    }

    static GameObject MakeButton(string name, GameObject parent, Action press, bool active = true)
    {
        var gameObject = Make(name, parent, active);
        gameObject.AddComponent<Button>().onClick.AddListener(press);
        return gameObject;
    }

    /// <summary>
    /// The collider sits on a new child at (x, y). Trigger boxes report overlaps, and solid boxes
    /// stop falling bodies.
    /// </summary>
    static void MakeBox(string name, GameObject parent, float x, float y, float width, float height, bool trigger)
    {
        var box = Make(name, parent, x: x, y: y).AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    /// <summary>Sets a script's field, private [SerializeField] ones too, as Unity's loader does.</summary>
    static void Set(object script, string field, object value)
        => script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(script, value);
}
