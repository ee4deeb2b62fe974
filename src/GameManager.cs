// Scenes: a root object "GameManager" in the splash scene carries this and the Garnorex service
// components (kept across loads by DontDestroyOnLoad). Every later scene has a MainCanvas with
// MenuSystem + MenuManager (see MenuManager.cs). A level scene (named like its Level object) also has
// the LevelManager and the player car(s): active objects with PlayerControl and CustomizationForGame
// (carIndex); the chosen car is kept, the others are switched off before their Start.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public enum GameMode { OneWay, TwoWay, TimeAttack, PoliceChase, FreeMode, Offline, Classic }
    public enum GameState { Menu, Playing, Paused, GameOver }

    public static GameManager instance;
    public static PlayerControl Player;
    public static LevelManager LevelManager;
    public static MenuManager MenuManager;
    public static ScoreManager ScoreManager;
    public static GameMode gameMode;
    public static GameState CurrentState;
    public static string LevelName;
    public static int VehicleCurIndex;
    static int carIndex;

    public float RangeForCreation = 250f;
    public float RangeForCreationBack = -60f;
    public float speedDecreaserRatio = 0.5f;
    public Material glassEmptyMaterial;

    public Action<bool> OnCloseCall;
    public Action<bool> OnRabbitCatch;
    public Action<int, float> OnPowerUpClicked;

    public ExperienceHolder ExperienceHolder { get; private set; }
    public Scene CurrentScene { get { return SceneManager.GetActiveScene(); } }

    /// <summary>
    /// The carIndex of the car shown in the menu; the chosen one (SetCarIndex) before the menu ran.
    /// </summary>
    public static int GetCarIndex()
    {
        return Vehicle3DList.VehicleIdList != null ? Vehicle3DList.VehicleIdList[VehicleCurIndex] : carIndex;
    }

    public static void SetCarIndex(int index)
    {
        carIndex = index;
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        ExperienceHolder = new ExperienceHolder();
        ExperienceHolder.Init();
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// Runs after the scene's Awake calls and before its Start calls, so Player and LevelManager are
    /// set when the run's scripts start.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        LevelManager = FindObjectOfType<LevelManager>();
        if (!LevelManager)
        {
            CurrentState = GameState.Menu;
            return;
        }
        LevelName = scene.name;
        PlayerControl[] cars = FindObjectsOfType<PlayerControl>();
        Player = Array.Find(cars, c => c.GetComponentInChildren<CustomizationForGame>().carIndex == carIndex) ?? cars[0];
        foreach (PlayerControl car in cars)
        {
            car.gameObject.SetActive(car == Player);
        }
        ScoreManager = MenuManager.HUD.GetComponent<ScoreManager>();
        LevelManager.StartGame();
        CurrentState = GameState.Playing;
        // MenuManager.Start shows the HUD once the state is Playing.
    }

    public void ActivateQuitPopUp()
    {
        PopUpMenu.instance.ActivateQuitPopUp();
    }

    /// <summary>
    /// Ends the run once: banks the open high-speed and wrong-way stretches, locks the bonus
    /// buttons, cancels power-ups and shows the results with direction None, which pays out.
    /// </summary>
    public void GameOver()
    {
        if (CurrentState == GameState.GameOver)
            return;
        CurrentState = GameState.GameOver;

        HUD hud = MenuManager.HUD;
        if (hud.HighSpeedPanel != null && hud.HighSpeedPanel.HighSpeedActive)
            ScoreManager.CalculateHighSpeedDuration();
        if (hud.WrongWayPanel != null && hud.WrongWayPanel.WrongWayActive)
            ScoreManager.CalculateWrongWayDuration();
        // Nothing scores after the end.
        ScoreManager.enabled = false;
        OnCloseCall = null;
        OnRabbitCatch = null;
        hud.DeactivateBonusButton();
        PowerupManager.CancelAllPowerups();

        MenuSystem menuSystem = MenuManager.GetComponent<MenuSystem>();
        menuSystem.ExitAll(0.5f, () => menuSystem.RestartMenu.Show(0.5f, MenuScreen.TransitionDirection.None, null));
    }
}
