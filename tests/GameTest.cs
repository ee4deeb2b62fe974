// What the job tests share: a fresh saved game per test, the host's start and its typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");

    /// <summary>Buys the free first car and first level and ends on the game-mode screen.</summary>
    protected static readonly string[] Own =
    {
        "click MainCanvas/MainMenu/BottomMenuBar/ChooseOrBuyContainer", "wait 1",
        "click MainCanvas/PopUpMenu/PopUpPurchase/PopUpFrame/ConfirmButton", "wait 1",
        "click MainCanvas/MainMenu/BottomMenuBar/ChooseOrBuyContainer", "wait 1.5",
        "click MainCanvas/LevelMenu/BottomMenu/ChooseOrBuyContainer", "wait 1",
        "click MainCanvas/PopUpMenu/PopUpPurchase/PopUpFrame/ConfirmButton", "wait 1",
        "click MainCanvas/LevelMenu/BottomMenu/ChooseOrBuyContainer", "wait 1.5",
    };

    /// <summary>Boots to the menu (splash included).</summary>
    protected void Boot(SystemLanguage language = SystemLanguage.English)
    {
        GameHost.Boot(Prefs, language);
        Do("wait 6");
    }

    /// <summary>Boots, owns the first car and level, starts a run in the given mode toggle.</summary>
    protected void StartRun(string modeToggle)
    {
        Boot();
        Do(Own);
        Do("click MainCanvas/GameModeMenu/GameModesToggleGroup/" + modeToggle,
           "click MainCanvas/GameModeMenu/BottomMenu/PlayButton", "wait 2");
    }

    /// <summary>Runs typed commands as the player types them; returns what they printed.</summary>
    protected string Do(params string[] lines)
    {
        return string.Join("\n", lines.Select(GameHost.Execute).Where(s => s.Length > 0));
    }

    protected static string Screen { get { return GameHost.Show(); } }

    /// <summary>The value after "path: " on the screen, or null when the text is not shown.</summary>
    protected static string TextAt(string path)
    {
        string line = Screen.Split('\n').FirstOrDefault(l => l.StartsWith(path + ": "));
        return line == null ? null : line.Substring(path.Length + 2);
    }

    protected static T Find<T>(string path) where T : Component
    {
        return Engine.FindPath(path).GetComponent<T>();
    }

    public virtual void Dispose()
    {
        File.Delete(Prefs);
    }
}
