/*
 * Turns the player's travelled distance and driving maneuvers into a score shown on the HUD. Each
 * frame, Update reads the level's total distance. In scoring modes it also checks speed, and in
 * two-way mode direction, to open and close high-speed and wrong-way streaks, then rebuilds the
 * total through ChangeFinalScore. Close calls arrive through a GameManager event and add points
 * that grow with a combo counter, kept alive by a timer coroutine that each new close call
 * restarts. In police-chase mode a catch event instead counts catches and shows that count as the
 * score.
 */
using SimpleTween;
using System.Collections;
using UnityEngine;

public class ScoreManager : MonoBehaviour {

    public float closeCallComboDuration = 3.1f;



    int currentCloseCallScore = 0;
    float distance = 0;
    float speedOfTheCar = 0;
    /// <summary>
    /// A negative value means no high-speed streak is open, and ChangeFinalScore reads it that way;
    /// wrongWayStartDistance below works the same way.
    /// </summary>
    float highSpeedStartDistance = -1;
    float wrongWayStartDistance = -1;

    int policeChaseScore = 0;
    int highSpeedScore = 0, wrongWayScore = 0;
    int closeCallScore = 0, closeCallCombo = 0;

    bool comboAvailable;

    int totalScore = 0;

    float highSpeedDuration = 0;
    float wrongWayDuration = 0;

    IEnumerator closeCallComboTimeIEnum;

    HUD hud;


    public int CloseCallScore {
        get {
            return closeCallScore;
        }

        set {
            closeCallScore = value;
        }
    }

    public int TotalScore {
        get {
            return totalScore;
        }

        set {
            totalScore = value;
        }
    }

    public float HighSpeedDuration {
        get {
            return highSpeedDuration;
        }

        set {
            highSpeedDuration = value;
        }
    }

    public float WrongWayDuration {
        get {
            return wrongWayDuration;
        }

        set {
            wrongWayDuration = value;
        }
    }

    void Start() {
        hud = GetComponent<HUD>();


        highSpeedScore = 0;
        wrongWayScore = 0;
        closeCallScore = 0;


        // -1 means no combo is running; the first close call raises it to 0.
        closeCallCombo = -1;

        highSpeedStartDistance = -1;
        wrongWayStartDistance = -1;

        comboAvailable = false;

        highSpeedDuration = 0;
        wrongWayDuration = 0;



        policeChaseScore = 0;

        // Clearing the delegate before subscribing drops handlers added by earlier ScoreManager
        // instances, so each close call is scored by this instance alone; close calls score only
        // outside FreeMode and PoliceChase.
        GameManager.instance.OnCloseCall = null;
        if (GameManager.gameMode != GameManager.GameMode.FreeMode && GameManager.gameMode != GameManager.GameMode.PoliceChase) {
            GameManager.instance.OnCloseCall += CloseCallScoreCalculation;
        }

        GameManager.instance.OnRabbitCatch = null;
        if (GameManager.gameMode == GameManager.GameMode.PoliceChase) {
            GameManager.instance.OnRabbitCatch += RabbitCatchScoreCalculation;
        }

    }

    /// <summary>
    /// Deactivating the GameObject stops its coroutines, which can leave comboAvailable true with
    /// no timer running; this starts a fresh full combo window so the combo still closes.
    /// </summary>
    void OnEnable() {
        if (comboAvailable) {
            closeCallComboTimeIEnum = CloseCallComboTime();
            StartCoroutine(closeCallComboTimeIEnum);
        }
    }

    void Update() {
        DistanceCalculation();

        if (GameManager.gameMode != GameManager.GameMode.FreeMode && GameManager.gameMode != GameManager.GameMode.PoliceChase) {
            ScoreCalculation();
        }



    }

    /// <summary>
    /// Lenght of the map that player have traversed
    /// </summary>
    void DistanceCalculation() {
        distance = GameManager.LevelManager.TotalDistance;
        hud.SetDistanceText(distance / 1000);

    }

    /// <summary>
    /// Calculates scores according to different maneuvers while driving
    /// </summary>
    void ScoreCalculation() {

        //HighSpeed
        speedOfTheCar = GameManager.Player.SpeedWithoutEffects;
        // 99 is the threshold on speed without effects. The panel's HighSpeedActive flag marks an
        // open streak, so activation happens once per crossing, and highSpeedStartDistance records
        // where it began.
        if (speedOfTheCar > 99 && hud.HighSpeedPanel != null && !hud.HighSpeedPanel.HighSpeedActive) {

            hud.HighSpeedPanel.ActivateHighSpeedPanel();
            highSpeedStartDistance = distance;

        } else if (speedOfTheCar <= 99 && hud.HighSpeedPanel != null && hud.HighSpeedPanel.HighSpeedActive) {
            CalculateHighSpeedDuration();
        }

        //WrongWay
        if (GameManager.gameMode == GameManager.GameMode.TwoWay) {
            // Wrong way counts only while CurrentScrollX is zero or above and speed is over 20;
            // losing either condition banks the streak in the branch below.
            if (GameManager.LevelManager.CurrentScrollX >= 0 && GameManager.Player.SpeedWithoutEffects > 20 && hud.WrongWayPanel != null && !hud.WrongWayPanel.WrongWayActive) {
                hud.WrongWayPanel.ActivateWrongWayPanel();
                wrongWayStartDistance = distance;

            } else if (hud.WrongWayPanel != null && hud.WrongWayPanel.WrongWayActive) {
                if (GameManager.LevelManager.CurrentScrollX < 0 || GameManager.Player.SpeedWithoutEffects <= 20) {
                    CalculateWrongWayDuration();
                }
            }
        }

        ChangeFinalScore();

    }

    public void CalculateHighSpeedDuration() {
        if (hud.HighSpeedPanel != null)
            highSpeedDuration += hud.HighSpeedPanel.GetHighSpeedDuration();

        // The cast applies before the integer division, so points are whole units of 6 distance: a
        // streak from 400 to 1000 adds 600 / 6 = 100.
        highSpeedScore += (int)(distance - highSpeedStartDistance) / 6;
        highSpeedStartDistance = -1;
    }

    public void CalculateWrongWayDuration() {
        if (hud.WrongWayPanel != null)
            wrongWayDuration += hud.WrongWayPanel.GetWrongWayDuration();

        wrongWayScore += (int)(distance - wrongWayStartDistance) / 6;
        wrongWayStartDistance = -1;
    }

    public void ChangeFinalScore() {
        // Open streaks are added provisionally from their start distance without being banked. For
        // example, distance 3200 gives 200 base points; with wrongWayScore 50 and a wrong-way
        // start at 2600 it adds 50 + 600 / 6 = 150, before the high-speed and close-call parts.
        totalScore = (int)(distance / 16) + (wrongWayStartDistance < 0 ? wrongWayScore : (int)(wrongWayScore + ((distance - wrongWayStartDistance) / 6))) + (highSpeedStartDistance < 0 ? highSpeedScore : (int)(highSpeedScore + ((distance - highSpeedStartDistance) / 6))) + closeCallScore;
        hud.SetScoreText(totalScore);
    }

    /// <summary>
    /// Calculates close call score and its combos
    /// </summary>
    /// <param name="rightOrLeft">if rightOrLeft is true close call occured from right side</param>
    void CloseCallScoreCalculation(bool rightOrLeft) {



        // close call combo start
        if (!comboAvailable && closeCallCombo == -1) {

            // Goes from -1 to 0, so the first close call in a combo is worth 10 and no combo panel
            // is shown for it.
            closeCallCombo++;

            if (closeCallComboTimeIEnum != null)
                StopCoroutine(closeCallComboTimeIEnum);

            closeCallComboTimeIEnum = CloseCallComboTime();
            StartCoroutine(closeCallComboTimeIEnum);

        } else if (comboAvailable) {  // combo bar update
            closeCallCombo++;

            if (closeCallComboTimeIEnum != null)
                StopCoroutine(closeCallComboTimeIEnum);

            closeCallComboTimeIEnum = CloseCallComboTime();
            StartCoroutine(closeCallComboTimeIEnum);

            if (hud.ComboPanel != null)
                hud.ComboPanel.ShowComboPanel(closeCallCombo);
        }

        //score according to combo
        if (closeCallCombo <= 19) {
            // Points rise 10 per combo step up to 200 at combo 19, then 20 per step: combo 20
            // gives 220 and combo 49 gives 800, the value used for every higher combo.
            currentCloseCallScore = closeCallCombo * 10 + 10;
        } else if (closeCallCombo <= 49) {
            currentCloseCallScore = 200 + ((closeCallCombo - 19) * 20);
        } else {
            currentCloseCallScore = 800;
        }
        hud.CloseCallJob(rightOrLeft, currentCloseCallScore);
        this.closeCallScore += currentCloseCallScore;
        ChangeFinalScore();
    }

    void RabbitCatchScoreCalculation(bool condition) {
        this.policeChaseScore++;
        // Shows the catch count rather than totalScore; the bool argument is not used.
        hud.SetScoreText(this.policeChaseScore);
    }

    IEnumerator CloseCallComboTime() {


        comboAvailable = true;

        // WaitForSeconds uses scaled time, and the window shrinks as SpeedMultiplier grows: 3.1
        // seconds at multiplier 2 becomes 1.55.
        yield return new WaitForSeconds(closeCallComboDuration * (1 / GameManager.Player.SpeedMultiplier));


        // HUD close call Combo close 
        if (hud.ComboPanel != null)
            hud.ComboPanel.CloseComboPanel();

        comboAvailable = false;
        // Combos above 5 are reported only when a logging handler is set; the counter then returns
        // to -1 so the next close call starts a new combo.
        if (closeCallCombo > 5 && GarnorexAnalytics.Instance.LogCustomEvent != null)
            GarnorexAnalytics.Instance.LogCustomEvent("Player Info", "Combo Count", closeCallCombo);
        closeCallCombo = -1;



    }
}
