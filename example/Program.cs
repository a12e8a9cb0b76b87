// The engine's part, on a console: loads the game's scene, runs frames, and turns each typed line into
// what a player does (README lists the commands), then runs one second of frames. What the stand-ins
// are asked to do (sounds, banner, analytics, leaderboards, opened address, log lines) is printed as it happens.
using System;
using System.Globalization;
using UnityEngine;

Scene.Load();
Scene.Wait(1);
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    try
    {
        if (words[0] == "click" && words.Length == 2)
        {
            if (!Scene.Click(words[1])) Console.WriteLine("no button " + words[1] + " on screen");
        }
        else if (words[0] == "key" && words.Length == 2 && words[1] == "escape")
            Scene.Key();
        else if (words[0] == "swipe" && words.Length == 5)
            Scene.Swipe(new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[3]), Number(words[4])));
        else if (words[0] == "wait" && words.Length == 2)
            Scene.Wait(Number(words[1]));
        else if (words[0] == "screen" && words.Length == 1)
            Scene.Print(Console.Out);
        else
            throw new FormatException();
    }
    catch (FormatException)
    {
        Console.WriteLine("commands: click NAME, key escape, swipe X1 Y1 X2 Y2, wait SECONDS, screen");
        continue;
    }
    Scene.Wait(1);
}

static float Number(string word)
{
    return float.Parse(word, CultureInfo.InvariantCulture);
}
