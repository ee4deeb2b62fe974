using System.Collections.Generic;
using UnityEngine;

public class MenuSystem : MonoBehaviour
{
    private MenuScreen mainMenu;
    private MenuScreen pauseMenu;
    private MenuScreen restartMenu;
    private MenuScreen storeMenu;
    private MenuScreen hudMenu;
    private MenuScreen levelMenu;
    private MenuScreen gameModeMenu;
    private MenuScreen settingsMenu;
    private MenuScreen popUpMenu;

    private MenuScreen dailyBonusMenu;

    private MenuScreen engineCustomizationMenu;
    private MenuScreen visualCustomizationMenu;

    /// <summary>
    /// Screens are keyed by GameObject name, and a later screen with the same name replaces an
    /// earlier one.
    /// </summary>
    private Dictionary<string, MenuScreen> screens = new Dictionary<string, MenuScreen>();
    /// <summary>
    /// The top of the stack is the visible screen. The bottom entry is the root, which GoBack never
    /// pops.
    /// </summary>
    private Stack<MenuScreen> screenHistory = new Stack<MenuScreen>();

    private bool menuChangeLock;

    public int GetScreenCount()
    {
        return screenHistory.Count;
    }

    public MenuScreen MainMenu
    {
        get { return mainMenu; }
        set { mainMenu = value; }
    }
    public MenuScreen RestartMenu
    {
        get { return restartMenu; }
        set { restartMenu = value; }
    }
    public MenuScreen StoreMenu
    {
        get { return storeMenu; }
        set { storeMenu = value; }
    }
    public MenuScreen HudMenu
    {
        get { return hudMenu; }
        set { hudMenu = value; }
    }
    public MenuScreen PauseMenu
    {
        get { return pauseMenu; }
        set { pauseMenu = value; }
    }
    public MenuScreen LevelScreenMenu
    {
        get { return levelMenu; }
        set { levelMenu = value; }
    }
    public MenuScreen GameModeMenu
    {
        get { return gameModeMenu; }
        set { gameModeMenu = value; }
    }
    public MenuScreen SettingsMenu
    {
        get { return settingsMenu; }
        set { settingsMenu = value; }
    }
    /// <summary>
    /// No setter. It is only filled by the name lookup in Awake.
    /// </summary>
    public MenuScreen PopUpMenu
    {
        get { return popUpMenu; }
    }
    public MenuScreen DailyBonusMenu
    {
        get { return dailyBonusMenu; }
        set { dailyBonusMenu = value; }
    }
    public MenuScreen EngineCustomizationMenu
    {
        get { return engineCustomizationMenu; }
        set { engineCustomizationMenu = value; }
    }

    public MenuScreen VisualCustomizationMenu
    {
        get { return visualCustomizationMenu; }
        set { visualCustomizationMenu = value; }
    }

    public MenuScreen CurrentScreen
    {
        get
        {
            return screenHistory.Count == 0 ? null : screenHistory.Peek();
        }
    }

    private void Awake()
    {
        // Get all screens and add them to our Dictionary
        foreach (MenuScreen screen in FindObjectsOfType<MenuScreen>())
        {
            screens[screen.name] = screen;
        }
        // Throws if any expected screen name is absent from the scene.
        SetNamesOfMenus();
    }

    private void Start()
    {
        // Loop over all MenuScreens in the scene
        MenuScreen[] menusInScene = FindObjectsOfType<MenuScreen>();
        // If nothing has been shown yet this is null, and every screen is switched off.
        MenuScreen currScreen = CurrentScreen;
        for (int i = 0; i < menusInScene.Length; ++i)
        {
            MenuScreen curMenuScreen = menusInScene[i];
            // Skip the current screen ( available via the CurrentScreen property )
            if (curMenuScreen != currScreen)
            {
                // Turn off all other screens
                curMenuScreen.gameObject.SetActive(false);
            }
        }
    }

    private void SetNamesOfMenus()
    {
        mainMenu = GetScreen("MainMenu");
        pauseMenu = GetScreen("PauseMenu");
        restartMenu = GetScreen("RestartMenu");
        storeMenu = GetScreen("StoreMenu");
        hudMenu = GetScreen("HudMenu");
        levelMenu = GetScreen("LevelMenu");
        gameModeMenu = GetScreen("GameModeMenu");
        settingsMenu = GetScreen("SettingsMenu");
        popUpMenu = GetScreen("PopUpMenu");
        dailyBonusMenu = GetScreen("DailyBonusMenu");
        engineCustomizationMenu = GetScreen("EngineCustomizationMenu");
        visualCustomizationMenu = GetScreen("VisualCustomizationMenu");
    }

    public MenuScreen GetScreen(string name)
    {
        return screens[name];
    }

    #region State changing methods
    /// <summary>
    /// Shows a menu screen with the specified fade duration, direction, and callback
    /// </summary>
    /// <param name="screen">The menu screen to show</param>
    /// <param name="fade">The fade duration.</param>
    public void ShowScreen(MenuScreen screen, float fade = 0.5f)
    {
        // Warn if we try to show null
        if (screen == null)
        {
            Debug.LogWarning("Attempting to show null Menu Screen");
            return;
        }
        // Blocks GoBack until the new screen has finished showing; ShowMenuCallBack clears it.
        menuChangeLock = true;

        // Get a reference to the current menu screen, if there is one
        MenuScreen previousMenuScreen = CurrentScreen;

        // Push the new screen
        screenHistory.Push(screen);

        if (previousMenuScreen != null)
        {
            // Hide the old screen and show the new one
            previousMenuScreen.Hide(fade, MenuScreen.TransitionDirection.Forward,
                () =>
                {
                    screen.Show(fade, MenuScreen.TransitionDirection.Forward, ShowMenuCallBack);
                }
            );
        }
        else
        {
            screen.Show(fade, MenuScreen.TransitionDirection.Forward, ShowMenuCallBack);
        }
    }

    private void ShowMenuCallBack()
    {
        menuChangeLock = false;
    }

    /// <summary>
    /// Goes the menu/screen back to the previous menu screen, using the given callback as a 
    /// parameter for when we dismiss the current top-of-the-stack screen
    /// </summary>
    /// <param name="fade">Fade duration.</param>
    /// <param name="callback">Callback when the time reaches 0</param>
    public void GoBack(float fade = 0.5f, SimpleTween.Callback callback = null)
    {
        // Back presses are ignored during a ShowScreen transition and when the history is empty.
        if ( screenHistory.Count == 0 || menuChangeLock )
        {
            return;
        }

        if (screenHistory.Count > 1)
        {
            //Remove the current screen from the top of the stack
            MenuScreen hideScreen = screenHistory.Pop();
            // Count was above 1 before the pop, so Peek always finds a screen here.
            MenuScreen prevScreen = screenHistory.Count == 0
                ? null
                : screenHistory.Peek();
            // The caller's callback fires after the previous screen has finished showing, not
            // after the hide.
            hideScreen.Hide(fade, MenuScreen.TransitionDirection.Back, () => prevScreen.Show(fade, MenuScreen.TransitionDirection.Back, callback));
        }
        else
        {
            // In here, we have only one menu in the history, so the quit pop-up is shown.
            GameManager.instance.ActivateQuitPopUp();
        }
    }

    /// <summary>
    /// Exits all menu screens, focusing on the one at the root
    /// </summary>
    /// <param name="fade">Fade duration.</param>
    /// <param name="callback">Callback when the time reaches 0</param>
    public void ExitAll(float fade = 0.5f, SimpleTween.Callback callback = null)
    {
        if (screenHistory.Count == 0)
            return;

        // Only the top screen is animated out. The others are dropped from the history without
        // transitions, and the next ShowScreen shows without hiding anything.
        MenuScreen hideScreen = screenHistory.Pop();
        hideScreen.Hide(fade, MenuScreen.TransitionDirection.Back, callback);
        screenHistory.Clear();
    }
    #endregion
}
