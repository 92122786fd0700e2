using System;
using UnityEngine;

/// <summary>
/// The game's start: registers the scenes, loads the logo and plays the commands read from standard input
/// (see Commands), one a line; blank lines and lines starting with # are skipped.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene(Scenes.Logo);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Commands.Execute(line);
            if (Engine.QuitRequested)
            {
                Console.WriteLine("[host] quit");
                return;
            }
        }
        Console.WriteLine("[host] end of input");
    }
}
