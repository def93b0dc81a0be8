// The host's part: registers the scenes, starts the menu and feeds it typed commands, one a line.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.PrefsFile = "PlayerPrefs.txt";
        Engine.Start(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Commands.Run(line, Console.Out);
        }
        Engine.Quit();
    }
}
