// The scenes a Unity build would load, as code: each builder creates just the objects, components,
// field values, prefabs, resources and button wirings the scripts look up. Art is blank.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Scene names used by Register and by scene loads; the menu scene's name differs from its
    /// constant's name.
    /// </summary>
    public const string Splash = "Splash", Menu = "MainMenu_Racer";
    /// <summary>Level scene names: the object names under LevelMenu/LevelList.</summary>
    public static readonly string[] Levels = { "Highway", "Desert", "Snowland" };

    /// <summary>
    /// Gives the engine one builder per scene name: the splash, the menu, and the three level
    /// names, which all share BuildLevel.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(Splash, BuildSplash);
        Engine.RegisterScene(Menu, BuildMenu);
        foreach (string level in Levels)
            Engine.RegisterScene(level, BuildLevel);
    }

    /// <summary>
    /// The first scene: the persistent GameManager with its service components, and the logo
    /// canvas.
    /// </summary>
    static void BuildSplash()
    {
        GameObject gm = new GameObject("GameManager");
        // The empty glass is see-through, so the helmet view hides the car's glasses.
        gm.AddComponent<GameManager>().glassEmptyMaterial = new Material(Shader.Find("Standard")) { name = "GlassEmpty", color = Color.clear };
        // The service components sit on the GameManager object, so the DontDestroyOnLoad in
        // GameManager.Awake keeps them across scene loads too.
        foreach (Type t in new[] { typeof(GarnorexJSONReader), typeof(GarnorexAds), typeof(GarnorexAnalytics), typeof(GarnorexQualityManager),
            typeof(GarnorexGameServices), typeof(GarnorexFacebook), typeof(GarnorexUnityAds), typeof(GarnorexNotifications) })
            gm.AddComponent(t);
        // A parentless UI root with a RectTransform, so every child made through Go under it also
        // gets a RectTransform.
        Transform logo = Ui("GarnorexLogo");
        // The loading text exists but starts switched off.
        Off(Txt(logo, "LoadingText", "Loading..."));
        Img(logo, "Fader").color = Color.black;
        // Added last, after its children exist: Unity runs Awake inside AddComponent, so any
        // lookup it makes there finds LoadingText and Fader.
        logo.gameObject.AddComponent<GarnorexLogo>();
    }

    // ---- helpers: a scene is data ----

    /// <summary>Finds or makes the object at a slash path under p (UI children of UI objects get a RectTransform) and adds the components.</summary>
    static GameObject Go(Transform p, string path, params Type[] components)
    {
        // An empty path gives no segments, so the components go on p itself; "A/B" walks or makes
        // A, then B under A.
        foreach (string n in path.Length > 0 ? path.Split('/') : new string[0])
        {
            // Find only searches direct children by name, so an existing child is reused rather
            // than duplicated.
            Transform c = p.Find(n);
            if (c == null)
            {
                // The new child gets a RectTransform only when its parent has one, so UI trees
                // stay UI and scene trees stay plain.
                c = New(n, p is RectTransform).transform;
                // Passing false keeps the child's local position, rotation and scale at their
                // defaults under the parent.
                c.SetParent(p, false);
            }
            p = c;
        }
        // Components are added even when the object already existed, so calling twice with the
        // same type adds it twice.
        foreach (Type t in components) p.gameObject.AddComponent(t);
        return p.gameObject;
    }

    static T Add<T>(Transform p, string path) where T : Component { return Go(p, path).AddComponent<T>(); }
    static T Add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }
    /// <summary>
    /// Go with an empty path puts the components on the new root object itself.
    /// </summary>
    static Transform Root(string name, params Type[] components) { return Go(New(name, false).transform, "", components).transform; }
    static Transform Ui(string name) { return New(name, true).transform; }

    static GameObject New(string name, bool rect)
    {
        GameObject g = new GameObject(name);
        if (rect) g.AddComponent<RectTransform>();
        return g;
    }
    static void Off(Component c) { c.gameObject.SetActive(false); }
    static void Off(GameObject g) { g.SetActive(false); }
    static Material Mat(string name) { return new Material(Shader.Find("Standard")) { name = name }; }

    /// <summary>
    /// Text defaults to empty.
    /// </summary>
    static Text Txt(Transform p, string path, string text = "")
    {
        Text t = Add<Text>(p, path);
        t.text = text;
        return t;
    }

    /// <summary>
    /// A fill of 1 draws the whole image.
    /// </summary>
    static Image Img(Transform p, string path, float fill = 1f)
    {
        Image i = Add<Image>(p, path);
        i.fillAmount = fill;
        return i;
    }

    /// <summary>A button (with its Image) whose onClick calls the handler, as the inspector wiring would; label adds a "Text" child.</summary>
    static Button Btn(Transform p, string path, UnityAction onClick, string label = null)
    {
        GameObject g = Go(p, path);
        // Go may return an object that already has an Image, and a second one is not added.
        if (g.GetComponent<Image>() == null) g.AddComponent<Image>();
        Button b = g.AddComponent<Button>();
        // With a null handler the button has no listener.
        if (onClick != null) b.onClick.AddListener(onClick);
        // The label goes on a child named "Text", not on the button object.
        if (label != null) Txt(g.transform, "Text", label);
        return b;
    }

    /// <summary>
    /// The position is relative to the parent.
    /// </summary>
    static void Place(GameObject g, float x, float y, float z) { g.transform.localPosition = new Vector3(x, y, z); }

    static BoxCollider Box(Transform p, string path, Vector3 size, bool trigger, string tag = null)
    {
        BoxCollider b = Add<BoxCollider>(p, path);
        b.size = size;
        b.isTrigger = trigger;
        // The tag is only set when one is given; otherwise the object keeps its default tag.
        if (tag != null) b.gameObject.tag = tag;
        return b;
    }

    /// <summary>
    /// A blank mesh plus one new material per name, in the given order.
    /// </summary>
    static void Renderer(Transform p, string path, params string[] materials)
    {
        GameObject g = Go(p, path, typeof(MeshFilter));
        g.GetComponent<MeshFilter>().mesh = new Mesh();
        Add<MeshRenderer>(g).sharedMaterials = Array.ConvertAll(materials, Mat);
    }

    // ---- shared roots ----

    static void BuildSoundManager()
    {
        Transform t = Root("SoundManager");
        // Four audio players as children; only MusicPlayer loops.
        foreach (string n in new[] { "SoundFXPlayer", "MusicPlayer", "CashRegisterPlayer", "PowerUpFXPlayer" })
            Add<AudioSource>(t, n).loop = n == "MusicPlayer";
        SoundManager sm = Add<SoundManager>(t.gameObject);
        // One blank clip for each name constant on SoundManager, in this order.
        sm.sounds = Array.ConvertAll(new[] { SoundManager.buttonPressedAudio, SoundManager.carUnlockAudio, SoundManager.cashRegisterAudio,
            SoundManager.carCrashAudio, SoundManager.wooshAudio, SoundManager.bonusSound, SoundManager.slowMotionSound, SoundManager.coinHit,
            SoundManager.rimChangeAudio, SoundManager.sprayAudio, SoundManager.ticktockAudio, SoundManager.starHitAudio, SoundManager.carHornAudio,
            SoundManager.carBoostAudio, SoundManager.truckHornAudio }, Clip);
        sm.music = Array.ConvertAll(new[] { SoundManager.introLoopAudio, SoundManager.gameLoopAudio }, Clip);
        sm.masterMixer = new AudioMixer { name = "Master" };
        // Both snapshots are looked up by name on the new master mixer.
        sm.paused = sm.masterMixer.FindSnapshot("Paused");
        sm.unpaused = sm.masterMixer.FindSnapshot("Unpaused");
    }

    /// <summary>
    /// A one-second clip with no samples, carrying only its name.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name, length = 1f }; }

    /// <summary>CrossPlatform with its four control prefabs (tilt or steering, each with or without auto speed).</summary>
    static void BuildCrossPlatform()
    {
        // The fields ending in 2 hold the auto-speed variants.
        CrossPlatformManager cp = Add<CrossPlatformManager>(Root("CrossPlatform").gameObject);
        cp.TiltCarControl = Engine.CreatePrefab("TiltCarControl").transform;
        cp.TiltCarControl2 = Engine.CreatePrefab("TiltCarControlAutoSpeed").transform;
        cp.SteeringCarControl = Engine.CreatePrefab("SteeringCarControl").transform;
        cp.SteeringCarControl2 = Engine.CreatePrefab("SteeringCarControlAutoSpeed").transform;
    }
}
