// The host's reusable part: registers every scene, boots the game, runs one typed command and
// renders the screen (the active UI texts and widget states with their paths).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class GameHost
{
    /// <summary>
    /// Numbers are parsed and printed with the invariant culture, so "0.5" parses and a slider
    /// value prints the same on any machine.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Images with these names are reported as [x] instead of by their fill.
    /// </summary>
    static readonly HashSet<string> Marks = new HashSet<string> { "Full", "Checkmark", "CheckImage", "Pressed", "StarFull" };

    /// <summary>
    /// These fields count how many entries of each outside event log have already been reported.
    /// Execute prints only entries beyond them and then advances them.
    /// </summary>
    static int urlsShown, interstitialsShown, videosShown, leaderboardsShown, achievementsShown;

    /// <summary>Resets the engine with the given prefs file (and the phone's language), registers the scenes and loads the splash.</summary>
    public static void Boot(string prefsFile, SystemLanguage language = SystemLanguage.English)
    {
        Engine.Reset(prefsFile);
        // A new start holds no input from an earlier one.
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        // Both input axes are zeroed before the new start.
        CrossPlatformInputManager.SetAxis("Vertical", 0);
        Application.systemLanguage = language;
        urlsShown = 0;
        // The ad and social counters are set to the current counts, so anything shown before Boot
        // is never reported. Only the URL counter starts from 0.
        interstitialsShown = InterstitialAd.Shown.Count; videosShown = Advertisement.Shown.Count;
        leaderboardsShown = Social.LeaderboardUIShown; achievementsShown = Social.AchievementsUIShown;
        // Scenes must be registered before the first scene is loaded, and one Step lets the splash
        // start.
        Scenes.Register();
        Engine.LoadFirstScene(Scenes.Splash);
        Engine.Step();
    }

    /// <summary>Runs one command line; returns what it prints (empty when nothing), then the URLs, ads and
    /// game-service screens opened, and a quit.</summary>
    public static string Execute(string line)
    {
        var lines = new List<string> { Run(line) };
        // Each loop prints the entries added since the last call and leaves its counter at the
        // log's new length, so every event is reported exactly once.
        for (; urlsShown < Engine.OpenedUrls.Count; urlsShown++) lines.Add("opened " + Engine.OpenedUrls[urlsShown]);
        for (; interstitialsShown < InterstitialAd.Shown.Count; interstitialsShown++) lines.Add("interstitial ad shown: " + InterstitialAd.Shown[interstitialsShown]);
        for (; videosShown < Advertisement.Shown.Count; videosShown++) lines.Add("video ad shown: " + Advertisement.Shown[videosShown]);
        for (; leaderboardsShown < Social.LeaderboardUIShown; leaderboardsShown++) lines.Add("opened leaderboard");
        for (; achievementsShown < Social.AchievementsUIShown; achievementsShown++) lines.Add("opened achievements");
        // "the game quit" is appended on every call made while QuitRequested is set.
        if (Engine.QuitRequested) lines.Add("the game quit");
        // Empty lines are dropped, so a silent command with no side effects returns an empty
        // string.
        return string.Join("\n", lines.FindAll(l => l.Length > 0));
    }

    static string Run(string line)
    {
        // A null separator splits on any whitespace, and empty entries are removed, so extra
        // spaces between arguments are ignored.
        string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are treated as comments.
        if (a.Length == 0 || a[0].StartsWith("#")) return "";
        try
        {
            switch (a[0])
            {
                case "wait": Engine.Run(F(a[1])); return "";
                case "show": return Show();
                case "axis": CrossPlatformInputManager.SetAxis(a[1], F(a[2])); return "";
                case "touch": return Touch(a);
                case "quit": return "";
                case "click": case "press": case "release": case "set":
                    GameObject go = Engine.FindPath(a[1]);
                    if (go == null) return "no such object: " + a[1];
                    // "set" returns Set's message. The other commands print "nothing to click at
                    // X" (and so on) when the engine call returns false. Step runs in both cases.
                    string r = a[0] == "set" ? Set(go, a[2]) : (a[0] == "click" ? Engine.Click(go) : a[0] == "press" ? Engine.PointerDown(go) : Engine.PointerUp(go)) ? "" : "nothing to " + a[0] + " at " + a[1];
                    Engine.Step();
                    return r;
            }
        }
        catch (IndexOutOfRangeException) { return "missing argument: " + line; }
        catch (FormatException) { return "bad number: " + line; }
        // This is reached only when no case matched, because every case returns.
        return "unknown command: " + a[0];
    }

    static float F(string s) { return float.Parse(s, Inv); }

    static string Set(GameObject go, string value)
    {
        // A slider is checked before a dropdown, and a dropdown value must be a whole-number
        // index.
        Slider s = go.GetComponent<Slider>();
        if (s != null) { s.value = F(value); return ""; }
        Dropdown d = go.GetComponent<Dropdown>();
        if (d != null) { d.value = int.Parse(value, Inv); return ""; }
        return "not a slider or dropdown: " + go.name;
    }

    // touch X Y PHASE [DX DY] (PHASE: Began, Moved, Stationary, Ended, Canceled); "touch none" lifts every finger.
    static string Touch(string[] a)
    {
        var touches = new List<Touch>();
        // Only finger 0 is ever simulated.
        if (a[1] != "none")
        {
            var t = new Touch { fingerId = 0, position = new Vector2(F(a[1]), F(a[2])), phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), a[3], true) };
            // The delta is applied only when both DX and DY are given. "touch 100 200 Moved 5 0"
            // has six tokens and sets (5, 0); a five-token line leaves the delta at zero.
            if (a.Length > 5) t.deltaPosition = new Vector2(F(a[4]), F(a[5]));
            touches.Add(t);
        }
        Engine.SetTouches(touches);
        Engine.Step();
        return "";
    }

    /// <summary>The screen: scene name, then each active text, slider, dropdown, partial fill, check mark, disabled button, camera and playing effect, the music playing, and the banner ad.</summary>
    public static string Show()
    {
        // The header adds " (paused)" only when the time scale is exactly 0.
        var sb = new StringBuilder("scene " + SceneManager.GetActiveScene().name + (Time.timeScale == 0 ? " (paused)" : "") + "\n");
        foreach (GameObject root in Engine.Roots()) Render(root.transform, root.name, sb);
        // The null-conditional yields null when there is no SoundManager/MusicPlayer object, so
        // music is simply not listed in scenes without one.
        AudioSource music = Engine.FindPath("SoundManager/MusicPlayer")?.GetComponent<AudioSource>();
        if (music != null && music.isPlaying) sb.Append("music: ").Append(music.clip.name).Append('\n');
        if (BannerView.Visible) sb.Append("banner ad (showing)\n");
        // Only the final trailing newline is trimmed.
        return sb.ToString().TrimEnd('\n');
    }

    static void Render(Transform t, string path, StringBuilder sb)
    {
        GameObject go = t.gameObject;
        // An inactive object returns before its children are visited, so nothing under a hidden
        // panel is printed even when the children are themselves active.
        if (!go.activeSelf) return;
        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled && text.text.Length > 0) sb.Append(path).Append(": ").Append(text.text).Append('\n');
        TextMesh mesh = go.GetComponent<TextMesh>();
        if (mesh != null && mesh.text.Length > 0) sb.Append(path).Append(": ").Append(mesh.text).Append('\n');
        Slider slider = go.GetComponent<Slider>();
        // Slider values use "0.##": 3 prints as "3" and -7.5 as "-7.5".
        if (slider != null) sb.Append(path).Append(" = ").Append(slider.value.ToString("0.##", Inv)).Append('\n');
        Dropdown drop = go.GetComponent<Dropdown>();
        // A dropdown with no options is skipped, which avoids indexing an empty list.
        if (drop != null && drop.options.Count > 0) sb.Append(path).Append(" = ").Append(drop.options[drop.value].text).Append('\n');
        Image image = go.GetComponent<Image>();
        // A mark image shows [x] whatever its fill. Any other enabled image is listed only when
        // partly filled, so 0.5 prints as "fill 0.50".
        if (image != null && image.enabled && Marks.Contains(go.name)) sb.Append(path).Append(" [x]\n");
        else if (image != null && image.enabled && image.fillAmount < 1f) sb.Append(path).Append(" fill ").Append(image.fillAmount.ToString("0.00", Inv)).Append('\n');
        Camera camera = go.GetComponent<Camera>();
        if (camera != null && camera.enabled) sb.Append(path).Append(" (camera)\n");
        ParticleSystem particles = go.GetComponent<ParticleSystem>();
        if (particles != null && particles.isPlaying) sb.Append(path).Append(" (playing)\n");
        Button button = go.GetComponent<Button>();
        if (button != null && !button.interactable) sb.Append(path).Append(" [disabled]\n");
        // A child's path is the parent path plus "/" and the child name, the same form FindPath
        // takes for click, press, release and set.
        for (int i = 0; i < t.childCount; i++) Render(t.GetChild(i), path + "/" + t.GetChild(i).name, sb);
    }
}
