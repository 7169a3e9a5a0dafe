// Plays the game from commands on standard input, one a line, and prints the screen after each:
// press NAME, click X Y, key K, wait S.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Build leaves the scene loaded after one frame, so the first print shows the state after that
// frame.
var game = GameScene.Build();
PrintScreen();
string line;
while ((line = Console.ReadLine()) != null)
{
    // Only the command word is split off, so a button name may hold spaces: "press Path Left"
    // gives press and Path Left.
    var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    string argument = words.Length > 1 ? words[1].Trim() : "";
    // Words that are not numbers become NaN, which click rejects and which fails wait's >= 0
    // check. The invariant culture makes 1.5 parse with a dot on any system.
    var numbers = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries)
        .Select(n => float.TryParse(n, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
    if (words[0] == "press" && argument != "")
    {
        // A failed press prints a message but no screen, and runs no frame.
        if (!game.Press(argument)) { Console.WriteLine($"there is no button '{argument}' on screen"); continue; }
    }
    else if (words[0] == "click" && numbers.Length == 2 && !numbers.Any(float.IsNaN)) game.Click(numbers[0], numbers[1]);
    else if (words[0] == "key" && Enum.TryParse(argument, true, out KeyCode key)) game.Key(key);
    else if (words[0] == "wait" && numbers.Length == 1 && numbers[0] >= 0) game.Wait(numbers[0]);
    else
    {
        Console.WriteLine($"can't do '{line.Trim()}': the commands are press NAME, click X Y, key K, wait S");
        continue;
    }
    PrintScreen();
}

void PrintScreen()
{
    Console.WriteLine($"---- screen at {Time.time:0.00} s");
    var shown = Engine.Objects.Where(g => g.activeInHierarchy).ToList();
    foreach (var gameObject in shown)
    {
        var text = gameObject.GetComponent<Text>();
        var parent = gameObject.transform.parent;
        // Text on a button's child is skipped here because the button's own line prints it.
        if (text != null && text.enabled && (parent == null || parent.GetComponent<Button>() == null))
            Console.WriteLine($"text {gameObject.name}: {text.text}");
        if (gameObject.GetComponent<Button>() != null)
            Console.WriteLine($"button [{gameObject.name}]" + (gameObject.transform.childCount > 0 ? $" {gameObject.transform.GetChild(0).GetComponent<Text>().text}" : ""));
    }
    // Strips "Level " to leave the number, so Level 0 prints as 0.
    Console.WriteLine("levels shown: " + string.Join(", ", shown.Where(g => g.name.StartsWith("Level ")).Select(g => g.name[6..])));
    Console.WriteLine("sounds playing: " + string.Join(", ", shown.Where(g => g.GetComponent<AudioSource>()?.isPlaying == true).Select(g => g.name)));
    var enemy = game.Find("Enemy");
    if (enemy.activeInHierarchy)
        Console.WriteLine($"enemy hp {enemy.GetComponent<Enemy>().hp}, hp bar {game.Find("HpBar").GetComponent<Image>().fillAmount:0.00}");
    var tiles = game.Find("Tiles");
    if (!tiles.activeInHierarchy) return;
    Console.WriteLine("board: click X Y at a tile's column x and row y");
    Console.WriteLine($"{"y \\ x",11}  " + string.Concat(GameScene.ColumnX.Select(x => $"{x,-9}")));
    // Rows print from the top down, so row 6 at y 3 comes first, as the board looks.
    for (int row = 5; row >= 0; row--)
    {
        // A tile fills a cell when its position is within 0.1 of the column x and the row y; a
        // cell with no such tile shows -.
        var names = GameScene.ColumnX.Select(x => tiles.transform.Cast<Transform>()
            .FirstOrDefault(t => Math.Abs(t.position.x - x) < 0.1f && Math.Abs(t.position.y - GameScene.RowY[row]) < 0.1f)?.GetComponent<SpriteRenderer>().sprite.name ?? "-");
        Console.WriteLine($"row {row + 1} {GameScene.RowY[row],5}  " + string.Concat(names.Select(n => $"{n,-9}")));
    }
}
