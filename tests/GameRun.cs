using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as `dotnet run --project src` does, on a save file of its own, and types commands.
public sealed class GameRun : IDisposable
{
    public const string Unlocked = "SaveVersion=1\nUnlockedLevel_001=1\nUnlockedLevel_002=1\nUnlockedLevel_003=1\n";

    private readonly string save = Path.GetTempFileName();
    private readonly StringWriter output = new StringWriter();

    public GameRun(string savedKeys = "")
    {
        File.WriteAllText(save, savedKeys);
        PlayerPrefs.path = save;
        Player.output = output;
        GameStart.Open();
    }

    public string Output => output.ToString();

    public GameRun Type(string commands)
    {
        Player.Run(new StringReader(commands));
        return this;
    }

    // past the splash screen, from the main menu's Play or the level select's button
    public GameRun Level(int number)
    {
        if (number == 1)
        {
            return Type("key space\nclick 960 700\nwait 0.5");
        }
        return Type($"key space\nclick 960 600\nclick {521 + 292.5f * (number - 1):0} 843\nwait 2.5");
    }

    // the first level's wheat planted, watered twice and left to its final day: $8 of $4 to $10
    public GameRun WinFirstLevel() => GrowFirstLevel(4);

    // wheat planted on that many of the first level's tiles, watered twice and left to its final day, $2 each
    public GameRun GrowFirstLevel(int wheat)
    {
        Level(1);
        string tiles = string.Concat(new[] { At(0, 0), At(1, 0), At(2, 0), At(0, 1) }.Take(wheat).Select(at => $"click {at}\n"));
        string water = "key e\n" + tiles + "click 1760 1010\nwait 3\n";
        return Type("key 1\n" + tiles + water + water + "click 1760 1010\nwait 4");
    }

    public static GameManager Game => Find<GameManager>("GameManager");
    public static PlayerInventory Inventory => Find<PlayerInventory>("PlayerInventory");

    public static Tile Tile(int x, int y) => Game.GetTileMap().GetTile(x, y);

    // the tile's place on the screen, under the level's camera
    public static string At(int x, int y)
    {
        Vector3 p = Tile(x, y).transform.position;
        float pixels = Screen.height / 2f / Camera.main.orthographicSize;
        return $"{960 + p.x * pixels:0} {540 + p.z * pixels:0}";
    }

    // the count shown on the level's seed button
    public static string SeedCount(int button) => GameObject.Find("SeedMenu").transform.GetChild(button).Find("Count").GetComponentInChildren<TMPro.TMP_Text>().text;

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static string Text(string name) => Find<TMPro.TMP_Text>(name).text;

    public void Dispose() => File.Delete(save);
}
