// Scenes: on the root "MainCanvas" beside MenuSystem, in the menu scene and in each level scene.
// Children: every screen MenuSystem names (MainMenu, PauseMenu, RestartMenu, StoreMenu, HudMenu with
// HUD + ScoreManager and its RearCamera child, LevelMenu, GameModeMenu, SettingsMenu, PopUpMenu,
// DailyBonusMenu, EngineCustomizationMenu, VisualCustomizationMenu) and a plain "LoadingScreen".
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The button handlers that move between screens, pause and leave a run.
/// </summary>
public class MenuManager : MonoBehaviour
{
    private MenuSystem menuSystem;
    private GameObject loadingScreen;

    public HUD HUD { get; private set; }

    void Awake()
    {
        GameManager.MenuManager = this;
        menuSystem = GetComponent<MenuSystem>();
        HUD = transform.Find("HudMenu").GetComponent<HUD>();
        loadingScreen = transform.Find("LoadingScreen").gameObject;
    }

    void Start()
    {
        // The store's reward labels follow the remote settings once they are converted (null leaves them).
        ((StoreMenu)menuSystem.StoreMenu).SetProductRewards(GarnorexJSONReader.Instance.GarnorexDataConverter.InAppRewards);
        // GameManager has started the run by now when this is a level scene.
        bool level = GameManager.CurrentState == GameManager.GameState.Playing;
        SoundManager.PlayMusic(level ? SoundManager.gameLoopAudio : SoundManager.introLoopAudio);
        menuSystem.ShowScreen(level ? menuSystem.HudMenu : menuSystem.MainMenu);
    }

    public void ShowLoadingScreen(bool show)
    {
        loadingScreen.SetActive(show);
    }

    public void OnShowGameModeMenuPressed() { menuSystem.ShowScreen(menuSystem.GameModeMenu); }
    public void OnShowLevelMenuPressed() { menuSystem.ShowScreen(menuSystem.LevelScreenMenu); }
    public void OnShowVisualCustomization() { menuSystem.ShowScreen(menuSystem.VisualCustomizationMenu); }
    public void OnShowEngineCustomization() { menuSystem.ShowScreen(menuSystem.EngineCustomizationMenu); }
    public void OnShowStorePressed() { menuSystem.ShowScreen(menuSystem.StoreMenu); }
    public void OnShowSettingsPressed() { menuSystem.ShowScreen(menuSystem.SettingsMenu); }
    public void OnShowDailyBonusPressed() { menuSystem.ShowScreen(menuSystem.DailyBonusMenu); }

    public void GoBack()
    {
        menuSystem.GoBack();
    }

    /// <summary>
    /// Stops time, moves music and effects to the paused state and shows the pause screen.
    /// </summary>
    public void PauseGame()
    {
        if (GameManager.CurrentState != GameManager.GameState.Playing)
            return;
        GameManager.CurrentState = GameManager.GameState.Paused;
        Time.timeScale = 0f;
        SoundManager.LowPass();
        SoundManager.PauseBonusSfx();
        menuSystem.ShowScreen(menuSystem.PauseMenu);
    }

    /// <summary>
    /// Goes back from the pause screen to the HUD; the run goes on once the HUD is shown.
    /// </summary>
    public void OnResumePressed()
    {
        menuSystem.GoBack(0.5f, () =>
        {
            GameManager.CurrentState = GameManager.GameState.Playing;
            Time.timeScale = 1f;
            SoundManager.LowPass();
            SoundManager.UnpauseBonusSfx();
        });
    }

    public void OnRetryPressed()
    {
        LoadScene(GameManager.LevelName);
    }

    public void OnHomePressed()
    {
        LoadScene("MainMenu_Racer");
    }

    private void LoadScene(string sceneName)
    {
        PowerupManager.CancelAllPowerups();
        GameManager.CurrentState = GameManager.GameState.Menu;
        Time.timeScale = 1f;
        SoundManager.LowPass();
        ShowLoadingScreen(true);
        SceneManager.LoadSceneAsync(sceneName);
    }
}
