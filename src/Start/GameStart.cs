using System;
using System.IO;
using UnityEngine;

// The game's start, where the Unity player opened the first scene: it loads the assets, registers
// the scenes, opens the first one and runs the player's loop on the commands typed in.
public static class GameStart
{
    public static void Main(string[] args)
    {
        Open();
        Player.Run(Console.In);
    }

    public static void Open()
    {
        Player.Reset();
        Scenes scenes = new Scenes(GameAssets.Load(Path.Combine(AppContext.BaseDirectory, "Data", "GameData.json")));
        scenes.Register();
        Player.OpenScene("First");
    }
}
