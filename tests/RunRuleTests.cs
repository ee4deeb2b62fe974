// The rules a run rests on: close-call combos, the score formula, mode-dependent game over, traffic
// spawning, engine speed and RPM, and the results payout; each checked on a run the host built.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RunRuleTests : GameTest
{
    const string Hud = "MainCanvas/HudMenu/", Results = "MainCanvas/RestartMenu/ScoreDetailArea/";

    [Fact]
    public void CloseCallScoreGrowsWithTheComboUntilItsWindowCloses()
    {
        StartRun("OneWayToggle");
        // Close calls are then driven only by the direct calls below.
        GameManager.Player.VehicleEngine.LockTheSpeed(0); // below 20 no traffic close call counts
        Do("wait 0.1");
        ScoreManager sm = GameManager.ScoreManager;
        var gains = new List<int>();
        // Fifty-one calls, combo c running from 0 to 50.
        for (int i = 0; i <= 50; i++)
        {
            int before = sm.CloseCallScore;
            GameManager.instance.OnCloseCall(true);
            gains.Add(sm.CloseCallScore - before);
        }
        // combo c scores 10c+10 up to 19, then 200+20(c-19) up to 49, then 800
        Assert.Equal(new[] { 10, 20, 200, 220, 800, 800 }, new[] { gains[0], gains[1], gains[19], gains[20], gains[49], gains[50] });
        Assert.Equal(18200, sm.CloseCallScore);
        Assert.Equal("50", TextAt(Hud + "GameModeDependant/OneWay/ComboPanel/ComboText"));
        Assert.Contains(Hud + "CloseCall/CloseCallPopUp(Clone)/Text: +800", Screen);
        // After 3.2 s the combo window has closed and its text is gone, so the next close call
        // scores the base 10 again.
        Do("wait 3.2");
        Assert.Null(TextAt(Hud + "GameModeDependant/OneWay/ComboPanel/ComboText"));
        GameManager.instance.OnCloseCall(false);
        Assert.Equal(18210, sm.CloseCallScore);
    }

    [Fact]
    public void ScoreAddsDistanceHighSpeedAndWrongWay()
    {
        StartRun("TwoWayToggle");
        VehicleEngine engine = GameManager.Player.VehicleEngine;
        LevelManager lm = GameManager.LevelManager;
        ScoreManager sm = GameManager.ScoreManager;
        // Onto the oncoming side below the wrong-way speed, then frozen while both stretches open.
        engine.LockTheSpeed(10);
        Do("axis Horizontal -1", "wait 1", "axis Horizontal 0");
        Assert.True(lm.CurrentScrollX >= 0);
        // With time frozen, raising the speed to 120 covers no distance; the 0.1 s wait lets the
        // state settle before d0 is read.
        Time.timeScale = 0;
        engine.LockTheSpeed(120);
        Do("wait 0.1");
        float d0 = lm.TotalDistance;
        Time.timeScale = 1;
        Do("wait 1");
        Time.timeScale = 0;
        Do("wait 0.1");
        float d1 = lm.TotalDistance;
        Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentState);
        // Score is distance/16 plus twice (frozen-window distance / 6) plus close calls; the 2
        // matches both stretches being open. For example, d1 400 and a window of 33.3 give 25 +
        // 2*5 = 35, plus close calls.
        Assert.Equal((int)(d1 / 16) + 2 * (int)((d1 - d0) / 6) + sm.CloseCallScore, sm.TotalScore);
        // At speed 0 the stretches close but their points stay in the score.
        engine.LockTheSpeed(0);
        Do("wait 0.1");
        Assert.Equal((int)(d1 / 16) + 2 * ((int)(d1 - d0) / 6) + sm.CloseCallScore, sm.TotalScore);
        Assert.Equal(sm.TotalScore.ToString("D7"), TextAt(Hud + "GameModeDependant/TwoWay/ScorePanel/ScoreText"));
        Assert.True(sm.HighSpeedDuration > 0 && sm.WrongWayDuration > 0);
        // Restores normal time for the rest of the run.
        Time.timeScale = 1;
    }

    [Theory]
    [InlineData("TwoWayToggle", 90, 0, 4.45f, true, 0)]
    [InlineData("TwoWayToggle", 50, 0, 4.45f, false, 0)]
    [InlineData("OneWayToggle", 90, 0, 4.45f, false, 0)]
    [InlineData("OneWayToggle", 90, 1.5f, 0, false, -1)]
    public void HitEndsTheRunOnlyFastInTwoWayElseAutoBrakes(string mode, float speed, float dx, float z, bool over, int steer)
    {
        StartRun(mode);
        GameManager.Player.VehicleEngine.LockTheSpeed(speed);
        Do("wait 0.1");
        TrafficCar car = Object.FindObjectOfType<GamePlayController>().trafficCars2[0].Spawn();
        // The traffic car's lane is placed 1.8 plus dx; at dx 0 and z 4.45 it sits straight ahead.
        car.SetSuitablePositionsReturnRandomVal(new[] { 1.8f + dx }, 0, 1);
        car.transform.position = new Vector3(dx, 0, z);
        float x = GameManager.LevelManager.MapRoot.position.x;
        // A single frame registers the hit before any steering is applied.
        Engine.Step();
        if (steer != 0)
        {   // side hit: the barrier lock holds the road 0.1 s against steering into the car
            // Steering into the car: the road must not move for 0.09 s, then moves once the 0.1 s
            // lock has passed.
            GameManager.Player.AutoSteer = -steer;
            Do("wait 0.09");
            Assert.Equal(x, GameManager.LevelManager.MapRoot.position.x);
            Do("wait 0.1");
            Assert.True(GameManager.LevelManager.MapRoot.position.x < x);
            GameManager.Player.AutoSteer = steer;
        }
        Do("wait 0.1");
        // Only the fast two-way hit ends the run; all other cases keep playing with the auto brake
        // and its label.
        Assert.Equal(over ? GameManager.GameState.GameOver : GameManager.GameState.Playing, GameManager.CurrentState);
        Assert.Equal(!over, GameManager.Player.AutoBreak);
        Assert.Equal(steer, GameManager.Player.AutoSteer);
        Assert.Equal(over ? null : "Auto brake", TextAt(Hud + "AutoBreak"));
    }

    [Theory]
    [InlineData("OneWayToggle", 2, 80, 2, 0, 0)]
    [InlineData("OneWayToggle", 3, 30, 3, 3, 0)]
    [InlineData("TwoWayToggle", 2, 80, 2, 0, 2)]
    [InlineData("TwoWayToggle", 1, 30, 1, 1, 1)]
    public void TrafficSpawnsByDensitySpeedAndMode(string mode, int density, float speed, int ahead, int behind, int maxOncoming)
    {
        StartRun(mode);
        GamePlayController gpc = Object.FindObjectOfType<GamePlayController>();
        // Stops the running spawn routines so that only the cars created by the call below are
        // new.
        gpc.StopAllCoroutines();
        var old = new HashSet<TrafficCar>(Object.FindObjectsOfType<TrafficCar>());
        // The private spawn method is called through reflection with the density and player speed.
        typeof(GamePlayController).GetMethod("GenerateTrafficVehicles", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(gpc, new object[] { density, speed });
        float road = GameManager.LevelManager.MapRoot.position.x;
        TrafficCar[] cars = Object.FindObjectsOfType<TrafficCar>().Where(c => !old.Contains(c)).ToArray();
        TrafficCar[] oncoming = cars.Where(c => c.transform.forward.z < 0).ToArray(), forward = cars.Except(oncoming).ToArray();
        // Same-way cars are counted ahead and behind by their z sign.
        Assert.Equal(ahead, forward.Count(c => c.transform.position.z > 0));
        Assert.Equal(behind, forward.Count(c => c.transform.position.z < 0));
        Assert.InRange(oncoming.Length, 0, maxOncoming);
        // Ahead: 250 + a speed-dependent range (all these cars are slower than 80 - 10: 70-100); behind: -60 - (0..50).
        foreach (TrafficCar c in cars)
        {
            float z = c.transform.position.z, lane = c.transform.position.x - road;
            // Behind means -110 to -60. Ahead means at least 320, with an upper limit of 350 when
            // the speed is 80.
            Assert.True(z < 0 ? z >= -110 && z <= -60 : speed == 80 ? z >= 320 && z <= 350 : z >= 320);
            // One-way uses four lanes; two-way puts oncoming cars on the two left lanes and
            // same-way cars on the two right ones, relative to the road's x.
            float[] lanes = mode == "OneWayToggle" ? new[] { -5.6f, -1.8f, 1.8f, 5.6f } : oncoming.Contains(c) ? new[] { -5.6f, -1.8f } : new[] { 1.8f, 5.6f };
            Assert.Contains(lanes, l => Mathf.Abs(l - lane) < 0.01f);
        }
    }

    [Fact]
    public void EngineShiftsKeepSpeedAndRpmDrivesTheSound()
    {
        StartRun("OneWayToggle");
        VehicleEngine engine = GameManager.Player.VehicleEngine;
        PlayerControl player = GameManager.Player;
        engine.RPM = 6450;
        engine.ChangeGear(0);
        // 0.119*6450/(2.6*8) is about 36.9.
        Assert.Equal(0.119f * 6450 / (2.6f * 8), player.SpeedWithoutEffects, 3);
        float speed = player.SpeedWithoutEffects;
        engine.ChangeGear(1); // gear 1: +1*1.5*0.6*150/2 = 67.5 rpm reaches 6500, up to gear 2 at the same speed
        // The shift into gear 2 rescales the RPM by 1.63/2.6, so the speed does not change.
        Assert.Equal(6450 * 1.63f / 2.6f, engine.RPM, 1);
        Assert.Equal(speed, player.SpeedWithoutEffects, 3);
        // 3000 accelerating steps are enough to reach the top-gear limit.
        for (int i = 0; i < 3000; i++) engine.ChangeGear(1);
        // Top gear (ratio 1.48) stops at most one 5.4 rpm step past 9000.
        Assert.InRange(engine.RPM, 9000f, 9005.4f);
        Assert.Equal(0.119f * engine.RPM / (1.48f * 8), player.SpeedWithoutEffects, 3);
        float rpm = engine.RPM;
        engine.ChangeGear(-1); // braking: -1*0.3*0.6*3.7*150/5
        // 0.3*0.6*3.7*150/5 = 19.98.
        Assert.Equal(rpm - 19.98f, engine.RPM, 2);
        Do("wait 2");
        VehicleAudioNew audio = player.GetComponent<VehicleAudioNew>();
        Assert.Equal(3, audio.simulatedGear);
        // The sound's simulated RPM in gear 3 maps 80-120 km/h onto 4500-8000.
        Assert.Equal(4500 + 3500 * (engine.Speed - 80) / 40, audio.simulatedEngineRpm, 0);
        // 3000 braking steps bring the RPM down into gear 1.
        for (int i = 0; i < 3000; i++) engine.ChangeGear(-1);
        // Gear 1 brakes in 249.75 rpm steps and stops below 3000.
        Assert.InRange(engine.RPM, 3000 - 249.75f, 3000f);
        Do("wait 2");
        Assert.Equal(1, audio.simulatedGear);
        // In gear 1 the sound maps 0-40 km/h onto 1000-8000 RPM.
        Assert.Equal(1000 + 7000 * engine.Speed / 40, audio.simulatedEngineRpm, 0);
    }

    [Theory]
    [InlineData("OneWayToggle")]
    [InlineData("TwoWayToggle")]
    public void ResultsPayCoinsAndExperienceFromTheRunStats(string mode)
    {
        StartRun(mode);
        ScoreManager sm = GameManager.ScoreManager;
        sm.CloseCallScore = 101;
        sm.HighSpeedDuration = 2.1f;
        sm.WrongWayDuration = 1.1f;
        // The run stats are set by hand, then the run is ended directly.
        GameManager.instance.GameOver();
        Do("wait 3");
        int distanceCoin = Mathf.CeilToInt(GameManager.LevelManager.TotalDistance * 0.2f);
        // ceil(101*0.55) + distance + ceil(2.1*25) + ceil(1.1*35): wrong-way coins count in every mode
        int coins = 56 + distanceCoin + 53 + 39;
        Assert.Equal(coins, SaveManager.CoinCount);
        // "0,0" groups thousands and pads to at least two digits, so 5 would show as "05".
        Assert.Equal(string.Format("{0:0,0}", coins), TextAt(Results + "Money/EarnedCoins/CoinText"));
        Assert.Equal(string.Format("{0:0,0}", distanceCoin), TextAt(Results + "Distance/DistanceCoin/CoinText"));
        Assert.Equal("56", TextAt(Results + "CloseCall/CloseCallCoin/CoinText"));
        Assert.Equal("53", TextAt(Results + "HighSpeed/HighSpeedCoin/CoinText"));
        // The wrong-way row is shown only in two-way mode, even though its coins are paid in both
        // modes.
        Assert.Equal(mode == "TwoWayToggle" ? "39" : null, TextAt(Results + "WrongWay/WrongWayCoin/CoinText"));
        // Experience is coins*0.11 plus 0.91 of the distance coins, truncated; for example, 200
        // and 52 give 22 + 47.32, so 69.
        Assert.Equal(((int)(coins * 0.11f + 0.91f * distanceCoin)).ToString(), TextAt("MainCanvas/RestartMenu/ExperienceGained/ExpGainedText"));
    }
}
