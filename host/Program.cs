// The start: builds the scenes, loads the splash scene and runs typed commands from standard input.
// Prefs file: the first argument, else $GAME_PREFS, else game.prefs here; $GAME_LANGUAGE sets the phone's language.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string prefs = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game.prefs";
        string language = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
        GameHost.Boot(prefs, language == null ? SystemLanguage.English : (SystemLanguage)Enum.Parse(typeof(SystemLanguage), language, true));
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string output = GameHost.Execute(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
    }
}
