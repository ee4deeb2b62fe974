// One short test per level-scene job (J17-J28): a run built by the host, driven by axes, clicks and frames.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

public class RunJobTests : GameTest
{
    /// <summary>
    /// These scene paths are matched against the Screen dump and TextAt.
    /// </summary>
    const string Hud = "MainCanvas/HudMenu/", Modes = Hud + "GameModeDependant/", Results = "MainCanvas/RestartMenu/";

    /// <summary>
    /// Parses the first space-separated token with the invariant culture, so "0.3 km" gives 0.3
    /// whatever the machine's locale is.
    /// </summary>
    static float Num(string path) { return float.Parse(TextAt(path).Split(' ')[0], NumberStyles.Any, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Needs an exact match of a whole dump line, so suffixes such as " (playing)" or " fill 0.55"
    /// must be written in full.
    /// </summary>
    static bool Shown(string line) { return Screen.Split('\n').Contains(line); }

    [Fact]
    public void J17_ThrottleSteerAndBrakeDriveTheCar()
    {
        StartRun("OneWayToggle");
        // Twenty seconds of full throttle brings the car to the 90 shown on both the HUD and the
        // dashboard.
        Do("axis Vertical 1", "wait 20");
        Assert.Equal("90", TextAt(Hud + "SpeedPanel/SpeedText"));
        Assert.Equal("90", TextAt("PlayerCar/Car00/Visuals/Dashboard/Digital/Speed"));
        Assert.True(Num(Hud + "DistancePanel/DistanceMeters") > 1);
        // Four texture scrollers are expected under the map root.
        Assert.Equal(4, Engine.FindPath("MapRoot").GetComponentsInChildren<UVScroller>().Length);
        VehicleAudioNew audio = GameManager.Player.GetComponent<VehicleAudioNew>();
        Assert.Equal(3, audio.simulatedGear);   // 80-120 km/h
        // The needle's y angle follows the simulated engine RPM times 0.032; precision 0 compares
        // to whole degrees.
        Assert.Equal(audio.simulatedEngineRpm * 0.032f, Find<Transform>("PlayerCar/Car00/Visuals/Dashboard/RpmNeedle").eulerAngles.y, 0);
        // Steering right into the side for 3 s should spark the right flare, play the crash clip
        // and drag the speed below 90.
        Do("axis Horizontal 1", "wait 3");
        Assert.True(Shown("Flares/RightFlare (playing)"));
        Assert.Equal("CarCrash_2", Find<AudioSource>("PlayerCar/Car00/Audio/Impact").clip.name);
        float dragged = Num(Hud + "SpeedPanel/SpeedText");
        Assert.True(dragged < 90);
        // Reverse input then acts as a brake and lowers the speed further.
        Do("axis Horizontal 0", "axis Vertical -1", "wait 3");
        Assert.True(Num(Hud + "SpeedPanel/SpeedText") < dragged);
    }

    [Fact]
    public void J18_TrafficSpawnsAheadAndOncomingInItsLanes()
    {
        StartRun("TwoWayToggle");
        GamePlayController gpc = UnityEngine.Object.FindObjectOfType<GamePlayController>();
        TrafficCar slow = gpc.trafficCars2[0].Spawn(), fast = gpc.trafficCars2[0].Spawn();
        // Both cars are put in the 5.6 lane so that the fast one, 15 units behind, closes on the
        // slow one.
        foreach (TrafficCar c in new[] { slow, fast }) c.SetSuitablePositionsReturnRandomVal(new[] { 5.6f }, 0, 1);
        slow.transform.position = new Vector3(0, 0, 45);
        fast.transform.position = new Vector3(0, 0, 30);
        slow.ChangeSpeed(30);
        fast.ChangeSpeed(60);
        Do("wait 1");   // closing at 15 a second, its look-ahead reaches the slow car: 2 below it, brake lights on
        // Following speed is the car ahead's speed minus 2: 30 - 2 = 28.
        Assert.Equal(28, fast.actualSpeed);
        Assert.True(fast.transform.Find("BrakeLights").gameObject.activeSelf);
        Do("axis Vertical 1", "wait 10");
        float road = Engine.FindPath("MapRoot").transform.position.x;
        TrafficCar[] cars = UnityEngine.Object.FindObjectsOfType<TrafficCar>();
        // After ten seconds of driving, at least one oncoming car (facing -z) must exist.
        Assert.Contains(cars, c => c.transform.forward.z < 0);
        foreach (TrafficCar c in cars)
            Assert.Equal(c.transform.forward.z < 0, c.transform.position.x - road < 0);
        TrafficCar oncoming = cars.First(c => c.transform.forward.z < 0);
        Do("wait 8");
        // Eight seconds later the oncoming car must have been removed or reused, not left active
        // more than 120 behind.
        Assert.False(oncoming.gameObject.activeSelf && oncoming.transform.forward.z < 0 && oncoming.transform.position.z < -120);
        // New traffic keeps appearing far ahead, beyond z 200.
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<TrafficCar>(), c => c.transform.position.z > 200);
    }

    [Fact]
    public void J19_FastHitInTwoWayEndsTheRun()
    {
        StartRun("TwoWayToggle");
        var err = new StringWriter();
        // Console.Error is swapped to capture messages during the run and is restored in finally,
        // so a failure cannot leave it redirected for later tests.
        TextWriter old = Console.Error;
        Console.SetError(err);
        try { Do("axis Vertical 1", "wait 60"); } finally { Console.SetError(old); }
        // Sixty seconds flat out in two-way mode must end in a crash that ends the run.
        Assert.Equal(GameManager.GameState.GameOver, GameManager.CurrentState);
        Assert.NotNull(TextAt(Results + "ScoreArea/ScoreField/ScoreText"));
        // Results replace the HUD, so the speed text is gone.
        Assert.Null(TextAt(Hud + "SpeedPanel/SpeedText"));
        Assert.DoesNotContain("couldn't be started", err.ToString());
    }

    [Fact]
    public void J20_CloseCallScoresAndChargesNitro()
    {
        StartRun("OneWayToggle");
        Do("axis Vertical 1");
        // Polls in half-second steps for up to 40 s until the first close-call popup appears.
        for (int i = 0; i < 80 && TextAt(Hud + "CloseCall/CloseCallPopUp(Clone)/Text") == null; i++) Do("wait 0.5");
        // A first close call scores +10.
        Assert.Equal("+10", TextAt(Hud + "CloseCall/CloseCallPopUp(Clone)/Text"));
        Assert.Equal(10, GameManager.ScoreManager.CloseCallScore);
        Do("wait 0.6");
        Assert.True(Shown(Hud + "NitroButton/NitroRemaining fill 0.55"));
    }

    [Fact]
    public void J21_WrongWayDistanceAndRecordMarker()
    {
        Boot();
        // A 300 m Highway record is written before the run starts, so the marker built at run
        // start reads 0.3 km.
        SaveManager.SetTotalDistance("Highway", 300);
        Do(Own);
        Do("click MainCanvas/GameModeMenu/GameModesToggleGroup/TwoWayToggle", "click MainCanvas/GameModeMenu/BottomMenu/PlayButton", "wait 2");
        Assert.Equal("0.3 km", TextAt("MapRoot/NewRecord(Clone)/DistanceText"));
        Do("axis Vertical 1", "axis Horizontal -1", "wait 4");
        Assert.NotNull(TextAt(Modes + "TwoWay/WrongWayPanel/WrongWayText"));
        // Score is zero-padded to 7 digits; distance is shown in km with one decimal, independent
        // of the machine's locale.
        Assert.Equal(GameManager.ScoreManager.TotalScore.ToString("D7"), TextAt(Modes + "TwoWay/ScorePanel/ScoreText"));
        Assert.Equal((GameManager.LevelManager.TotalDistance / 1000).ToString("F1", CultureInfo.InvariantCulture), TextAt(Hud + "DistancePanel/DistanceMeters"));
        // Passing the record point kicks the distance text.
        Transform marker = Engine.FindPath("MapRoot/NewRecord(Clone)").transform;
        Transform distance = Find<RectTransform>(Hud + "DistancePanel/DistanceMeters").transform;
        bool honked = false;   // the horn's rays near the marker must not take its trigger for a car
        // Up to 400 frames of 0.05 s (20 s) until the player passes the marker; the horn is
        // sounded once within 30 units of it.
        for (int i = 0; i < 400 && marker.position.z > GameManager.Player.transform.position.z; i++)
        {
            if (!honked && marker.position.z - GameManager.Player.transform.position.z < 30) { Do("click " + Hud + "HornButton"); honked = true; }
            Do("wait 0.05");
        }
        Do("wait 0.1");
        // Just after passing, the distance text is scaled up, then back to 1 a second later.
        Assert.True(distance.localScale.x > 1);
        Do("wait 1");
        Assert.Equal(1f, distance.localScale.x);
        // This class has no Dispose check, so errors from the horn near the marker are asserted
        // here.
        Assert.Empty(UnityEngine.Engine.Errors);
    }

    [Fact]
    public void J22_SlowMotionNitroAndHorn()
    {
        StartRun("OneWayToggle");
        // Slow time halves the player's speed multiplier and disables its button until the effect
        // has ended, which is within 8 s.
        Do("click " + Hud + "SlowTimeButton", "wait 1");
        Assert.True(Shown(Hud + "SlowTimeButton [disabled]"));
        Assert.Equal(0.5f, GameManager.Player.SpeedMultiplier);
        Do("wait 8");
        Assert.Equal(1f, GameManager.Player.SpeedMultiplier);
        UnityEngine.UI.Image nitro = Find<UnityEngine.UI.Image>(Hud + "NitroButton/NitroRemaining");
        float charge = nitro.fillAmount;
        int points = GameManager.ScoreManager.CloseCallScore;
        // Holding nitro for 1 s shows smoke and pushes the multiplier above 1.
        Do("press " + Hud + "NitroButton", "wait 1");
        Assert.True(Shown("PlayerCar/Car00/Visuals/NitroSmoke (playing)"));
        Assert.True(GameManager.Player.SpeedMultiplier > 1);
        // The boost drains 0.25 a second; the close calls passed meanwhile put 1/200 a point back.
        Assert.True(GameManager.ScoreManager.CloseCallScore > points);
        // For example, a charge of 0.6 with 20 close-call points gained gives 0.6 - 0.25 + 0.1 =
        // 0.45, within 0.02.
        Assert.Equal(charge - 0.25f + (GameManager.ScoreManager.CloseCallScore - points) / 200f, nitro.fillAmount, 0.02f);
        Do("release " + Hud + "NitroButton", "wait 0.5");
        Assert.False(Shown("PlayerCar/Car00/Visuals/NitroSmoke (playing)"));
        // The horn switches the light projectors on.
        Do("click " + Hud + "HornButton");
        Assert.True(Engine.FindPath("PlayerCar/Car00/Visuals/LightProjectors").activeSelf);
        // Takes a prefab from the first spawner that is not a Block, parents it to the scrolling
        // map so it moves with the road, and places it 20 ahead in the player's path.
        GameObject coin = UnityEngine.Object.FindObjectsOfType<PowerupSpawner>().First(p => !(p is Block)).powerupPrefabs[0].Spawn();
        coin.transform.parent = GameManager.LevelManager.MapRoot;
        coin.transform.position = new Vector3(0, 0.5f, 20);
        Do("axis Vertical 1", "wait 3");
        Assert.False(coin.activeSelf);   // driven over: collected for its 500 coins
        Assert.Equal(500, SaveManager.CoinCount);
    }

    [Fact]
    public void J23_TimeAttackCountdownEndsWithStars()
    {
        StartRun("TimeAttackToggle");
        UnityEngine.UI.Image bar = Find<UnityEngine.UI.Image>(Modes + "TimeAttack/RemainingTimePanel/SlowTimeRemaining");
        Assert.NotNull(TextAt(Modes + "TimeAttack/RemainingTimePanel/RemainingtimeText"));
        // The countdown stands still behind the pause screen, which still fades in and out.
        float left = bar.fillAmount;
        // Pauses for 30 s; the bar must not move while the pause menu fades in and out.
        Do("click " + Hud + "PauseButton", "wait 30");
        Assert.Equal("Paused", TextAt("MainCanvas/PauseMenu/Title"));
        Assert.Equal(left, bar.fillAmount);
        Do("click MainCanvas/PauseMenu/ResumeButton", "wait 1");
        Assert.Null(TextAt("MainCanvas/PauseMenu/Title"));
        // After resuming, 104 s of driving runs the clock out to the "Time is up" panel.
        Do("axis Vertical 1", "wait 104");
        Assert.Equal("Time is up", TextAt(Results + "TimeAttackRestartPanel"));
        float score = GameManager.ScoreManager.TotalScore;
        // Stars follow score thresholds of 500, 2000, 3750 and 5500; for example, 2500 gives 3
        // stars.
        int stars = score < 500 ? 1 : score < 2000 ? 2 : score < 3750 ? 3 : score < 5500 ? 4 : 5;
        for (int i = 0; i < 5; i++)
            Assert.Equal(i < stars, Shown(Results + "ScoreArea/StarField/Star" + i + "/StarFull [x]"));
    }

    [Fact]
    public void J24_PoliceChaseCatchScoresAndEscapesCostLives()
    {
        StartRun("PoliceChase");
        const string chase = Modes + "PoliceChase/";
        RabbitCar rabbit = UnityEngine.Object.FindObjectOfType<RabbitCar>();
        Do("wait 1");
        // One second in, the getaway car is active and ahead of the player.
        Assert.True(rabbit.gameObject.activeInHierarchy && rabbit.transform.localPosition.z > 0);
        // The gap shown is the one the getaway car had at its own update this frame.
        Assert.InRange(float.Parse(TextAt(chase + "DistanceWithThiefPanel/RemainingDistanceText")), rabbit.transform.localPosition.z - 1, rabbit.transform.localPosition.z + 1);
        // Damage of 101 catches it, which scores 1 point.
        UnityEngine.Object.FindObjectOfType<RabbitCar>().DecreaseHealth(101, 0);
        Do("wait 2.5");
        Assert.Equal("0000001", TextAt(chase + "ScorePanel/ScoreText"));
        // The health bar ends at zero, or at -0.01 from rounding.
        Assert.True(Shown(chase + "HealthBarPanel/HealthBarRemaining fill 0.00") || Shown(chase + "HealthBarPanel/HealthBarRemaining fill -0.01"));
        // A crash slowdown cutting the player-close easing short, then an escape countdown cut short by the
        // getaway car coming back: when it gets away again, a new countdown still costs a life.
        const string timer = chase + "DistanceWithThiefPanel/RabbitOutTimer/RemainingTimeText", life = chase + "LifeCountPanel/LifeCountText";
        // Waits up to 20 s for a new getaway car to be spawned.
        for (int i = 0; i < 20 && (rabbit = UnityEngine.Object.FindObjectOfType<RabbitCar>()) == null; i++) Do("wait 1");
        rabbit.PlayerIsClose(10);
        Do("wait 0.5");
        rabbit.SlowDownTheTrafficCar(0);
        for (int i = 0; i < 60 && TextAt(timer) == null; i++) Do("wait 1");
        Vector3 back = rabbit.transform.localPosition;
        // Moving the car to the creation range while the escape countdown runs stands for it
        // coming back.
        rabbit.transform.localPosition = new Vector3(back.x, back.y, GameManager.instance.RangeForCreation);
        Do("wait 1");
        // Waits up to 60 s for the getaway that then costs the first life, taking lives from 3 to
        // 2.
        for (int i = 0; i < 60 && TextAt(life) == "3"; i++) Do("wait 1");
        Assert.Equal("2", TextAt(life));
        // Each remaining life is lost to a fresh 5-second countdown; after the last one the run is
        // over.
        for (int lives = 2; lives > 0; lives--)
        {
            Assert.Equal(lives.ToString(), TextAt(life));
            for (int i = 0; i < 60 && TextAt(timer) == null; i++) Do("wait 1");
            Assert.Equal("5", TextAt(timer));
            Do("wait 5");
        }
        Assert.Equal(GameManager.GameState.GameOver, GameManager.CurrentState);
    }

    [Fact]
    public void J25_CameraCycleHelmetGlassesAndMirror()
    {
        StartRun("OneWayToggle");
        const string cams = "PlayerCar/Car00/CameraController/InGameCameras/";
        Do("click " + Hud + "CameraButton");
        // The first press switches to OuterCamera1.
        Assert.True(Shown("OuterCamera1 (camera)"));
        Material glass = Find<Renderer>("PlayerCar/Car00/Visuals/Body/Shell").sharedMaterials.First(m => m.name.Contains("Glasses"));
        // From outside the glasses material is opaque; the helmet view makes it fully transparent.
        Assert.Equal(1f, glass.color.a);
        Do("click " + Hud + "CameraButton");
        Assert.True(Shown(cams + "OuterCamera2 (camera)"));
        Do("click " + Hud + "CameraButton");
        Assert.True(Shown(cams + "HelmetCamera (camera)"));
        Assert.Equal(0f, glass.color.a);
        // The left mirror is turned on from the settings menu during the pause and must be
        // rendering after resume.
        Do("click " + Hud + "PauseButton", "wait 1.1", "click MainCanvas/PauseMenu/SettingsButton", "wait 1.1",
           "click MainCanvas/SettingsMenu/Quality/QualitySettings/LeftMirror", "click MainCanvas/SettingsMenu/BackButton", "wait 1.1",
           "click MainCanvas/PauseMenu/ResumeButton", "wait 2");
        Assert.True(Shown(cams + "LeftMirrorCamera (camera)"));
        // The view picked last (the helmet) is kept for the next run.
        Do("click " + Hud + "PauseButton", "wait 1.1", "click MainCanvas/PauseMenu/RetryButton", "wait 2");
        Assert.True(Shown(cams + "HelmetCamera (camera)"));
    }

    [Fact]
    public void J26_PauseResumeAndAutoPause()
    {
        StartRun("OneWayToggle");
        Do("click " + Hud + "PauseButton", "wait 1");
        // The first dump line carries the scene name and whether it is paused.
        Assert.Equal("scene Highway (paused)", Screen.Split('\n')[0]);
        Assert.Equal("Paused", TextAt("MainCanvas/PauseMenu/Title"));
        SoundManager sound = SoundManager.instance;
        // Assert.Same checks the mixer's active snapshot is the very paused snapshot object.
        Assert.Same(sound.paused, sound.masterMixer.activeSnapshot);
        Do("click MainCanvas/PauseMenu/ResumeButton", "wait 2");
        Assert.Equal("scene Highway", Screen.Split('\n')[0]);
        Assert.Same(sound.unpaused, sound.masterMixer.activeSnapshot);
        // Holding reverse for 58 s keeps the run going; by 4 s later it has auto-paused, with the
        // state and the mixer snapshot both switched.
        Do("axis Vertical -1", "wait 58");
        Assert.Equal("scene Highway", Screen.Split('\n')[0]);
        Do("wait 4");
        Assert.Equal("scene Highway (paused)", Screen.Split('\n')[0]);
        Assert.Equal(GameManager.GameState.Paused, GameManager.CurrentState);
        Assert.Same(sound.paused, sound.masterMixer.activeSnapshot);
    }

    [Fact]
    public void J27_ResultsPayCoinsSaveRecordsAndDoubleByVideo()
    {
        // Reported scores are static, so they are cleared to make Single below count only this
        // run.
        Social.ReportedScores.Clear();
        StartRun("TwoWayToggle");
        // Sixty seconds flat out in two-way ends the run, and 3 more seconds let the results fill
        // in.
        Do("axis Vertical 1", "wait 60", "wait 3");
        // AllowThousands with the invariant culture parses a grouped total such as "1,234".
        int coins = int.Parse(TextAt(Results + "ScoreDetailArea/Money/EarnedCoins/CoinText"), NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
        Assert.Equal(coins, SaveManager.CoinCount);
        string score = TextAt(Results + "ScoreArea/ScoreField/ScoreText");
        Assert.Equal(score, TextAt(Results + "ScoreArea/BestScore/BestScoreText"));
        Assert.Equal("New record!", TextAt(Results + "NewTextField"));
        Assert.Equal(GameManager.ScoreManager.TotalScore, SaveManager.GetGameModeScore("TwoWay"));
        Assert.Equal(("LEADERBOARD_ID_TWO_WAY", (long)GameManager.ScoreManager.TotalScore), Social.ReportedScores.Single());
        // The saved distance is the run's distance rounded up.
        Assert.Equal(Mathf.CeilToInt(GameManager.LevelManager.TotalDistance), SaveManager.GetTotalDistance("Highway"));
        Assert.NotNull(TextAt(Results + "ExperienceGained/ExpGainedText"));
        // Watching the video doubles the coins already paid.
        Do("click " + Results + "ScoreDetailArea/Money/DoubleCoin/WatchVideoButton", "wait 2");
        Assert.Equal(2 * coins, SaveManager.CoinCount);
        Assert.NotNull(TextAt(Results + "ScoreDetailArea/Money/DoubleCoin/VideoCompleted"));
        Do("click " + Results + "BottomMenu/RetryButton", "wait 2");
        Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentState);
    }

    [Fact]
    public void J28_EffectsMoveTransformsAndMaterials()
    {
        Boot();
        Transform sign = Find<Transform>("ShowroomSign");
        float turned = sign.eulerAngles.y;
        Do("wait 1");
        // Precision 1 compares to one decimal place.
        Assert.Equal(turned + 5, sign.eulerAngles.y, 1);   // 5 degrees a second
        Do(Own);
        Do("click MainCanvas/GameModeMenu/BottomMenu/PlayButton", "wait 2");
        // The road texture offset scrolls and the record arrow bobs between 2 and 2.5 in height.
        Material road = Engine.FindPath("MapRoot").GetComponentInChildren<UVScroller>().GetComponent<Renderer>().material;
        Transform arrow = Engine.FindPath("MapRoot/NewRecord(Clone)/Arrow").transform;
        Vector2 offset = road.mainTextureOffset;
        float y = arrow.localPosition.y;
        Do("wait 0.2");
        Assert.NotEqual(offset, road.mainTextureOffset);
        Assert.NotEqual(y, arrow.localPosition.y);
        Assert.InRange(arrow.localPosition.y, 2f, 2.5f);
        Do("axis Vertical 1", "wait 20", "axis Horizontal 1", "wait 1");
        Assert.True(Shown("Flares/RightFlare (playing)"));
        Do("click " + Hud + "HornButton");
        GameObject lights = Engine.FindPath("PlayerCar/Car00/Visuals/LightProjectors");
        // Samples the lights every 0.05 s, ten times; the horn flashes them, so both on and off
        // must be seen.
        bool[] flashes = Enumerable.Range(0, 10).Select(i => { Do("wait 0.05"); return lights.activeSelf; }).ToArray();
        Assert.Contains(true, flashes);
        Assert.Contains(false, flashes);
        const string v = "PlayerCar/Car00/Visuals/";
        // A steer angle of 20 must turn the mudguard to 20 degrees.
        Find<CarController>("PlayerCar/Car00").CurrentSteerAngle = 20;
        Transform wheel = Find<Transform>(v + "Caliper FL"), body = Find<Transform>(v + "Body");
        float rest = body.localPosition.y;
        // Lifting the front-left caliper must lift the body by the same 0.05.
        wheel.localPosition += new Vector3(0, 0.05f, 0);   // as the wheel's spring would
        GameObject skid = Engine.FindPath(v + "Caliper RL/SkidMark");
        Do("wait 0.1");
        Assert.Equal(20, Find<Transform>(v + "Mudguard").localRotation.eulerAngles.y, 3);
        Assert.Equal(rest + 0.05f, body.localPosition.y, 4);
        Assert.True(skid != null);
        Find<Transform>(v + "Caliper RL").parent = null;   // the wheel gone, its skid mark goes
        Do("wait 0.1");
        // Unity's overloaded == reports a destroyed object as null, which is what this relies on
        // to see the skid mark removed.
        Assert.True(skid == null);
    }
}
