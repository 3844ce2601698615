/*
 * Plays the game in a console. An optional argument picks a level by index; without one the Main
 * scene loads. Each valid command from standard input is applied and followed by a fresh board.
 * When input ends, every object is unloaded.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const string Usage = "commands: L N (drag line L, 0 = bottom, by N cells), next (after a complete level)";

    public static void Main(string[] args)
    {
        int index = -1;
        // Without arguments index stays -1, which selects the default scene below.
        if (args.Length > 0 && (!int.TryParse(args[0], out index) || index < 0 || index >= Levels.All.Length))
        {
            Console.WriteLine("usage: example [level index, 0 to " + (Levels.All.Length - 1) + "]");
            return;
        }

        MainScene.Register();
        if (index >= 0)
            StaticData.LoadLevel(Levels.All[index]);
        else
            SceneManager.LoadScene("Main");
        MainScene.Settle();
        Console.WriteLine(MainScene.Board());

        string input;
        while ((input = Console.ReadLine()) != null)
        {
            string[] words = input.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int line;
            float cells;
            if (words.Length == 1 && words[0] == "next")
            {
                if (!MainScene.Next())
                    Console.WriteLine("the level is not complete yet");
            }
            else if (words.Length == 2 && int.TryParse(words[0], out line) && line >= 0 && line < MainScene.Lines().Length
                && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out cells))
            {
                MainScene.Drag(line, cells);
            }
            else
            {
                Console.WriteLine(Usage);
                // Skips the board print, so a bad command shows only the usage.
                continue;
            }
            Console.WriteLine(MainScene.Board());
        }
        Host.Unload();
    }
}
