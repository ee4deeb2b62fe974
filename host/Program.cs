// The start: builds the scenes, loads the splash scene and runs typed commands from standard input.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        string prefs = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game.prefs";
        GameHost.Boot(prefs);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string output = GameHost.Execute(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
    }
}
