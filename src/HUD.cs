/*
 * Runs the in-race HUD: the distance, record and speed-unit texts, the slow-time and nitro bonus
 * buttons with their fill bars, close-call score popups, and slide and fade animations. Awake
 * finds child objects by path and turns on the child panel that matches the current game mode.
 * Start routes GameManager's power-up event to OnBonusClicked, which sends each bonus ID to a
 * slow-time or nitro handler. CloseCallJob charges the nitro bar, NitroAction drains it, and
 * Update ends the SpeedBoost power-up once the bar is empty. The slow-time bar drains while the
 * effect runs, then refills in Update at a rate tied to the player's speed. Coroutine handles are
 * kept in fields so later calls can stop earlier ones.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleTween;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    //Upper Panels
    private HighSpeedPanel highSpeedPanel;
    private ComboPanel comboPanel;
    private WrongWayPanel wrongWayPanel;
    private RemainingTimePanel remainingTimePanel;
    private HealthBarPanel healthBarPanel;
    private DistanceWithThiefPanel distanceWithThiefPanel;
    private LifeCountPanel lifeCountPanel;
    private ScorePanel scorePanel;

    //Main HUD
    private CanvasGroup canvasGroup;
    private Text distanceText, recordText;

    //Speed panel
    private Text speedUnitText;
    /// <summary>
    /// Yellow marks a bonus button that is ready to use; orange marks one that is in use or empty.
    /// </summary>
    private readonly Color yellow = new Color32(238, 202, 00, 255);
    private readonly Color orange = new Color32(238, 72, 00, 143);

    //SlowTimeBonus
    private Button slowTimeButton;
    private Image slowTimeProgress;
    /// <summary>
    /// The refill accumulator target: the slow-time refill finishes when
    /// currentLerpTimeForSlowMotion reaches this value.
    /// </summary>
    private const float lerpTimeForSlowMotion = 10000f;

    //Close call
    public GameObject closeCallPrefab;
    private Transform closeCallParent;
    private RectTransform leftCloseCall;
    private RectTransform rightCloseCall;
    private CloseCallAnim closeCallAnim;
    private GameObject newCloseCall;
    /// <summary>
    /// The fill coroutine started by the last close call; it is stopped when the next close call
    /// arrives so two fills do not fight over the bar.
    /// </summary>
    private System.Collections.IEnumerator closeCallEnum;

    //Speed boost
    private Button nitroButton;
    private Image nitroProgress;
    private GaugeBar2D gaugeBar2D;

    private System.Collections.IEnumerator enumSlowTime;
    private System.Collections.IEnumerator enumSlowMotionAction;
    private System.Collections.IEnumerator enumNitro;
    /// <summary>
    /// The full-bar drain time from the last NitroAction, reused to restart the drain after a close
    /// call adds charge mid-boost.
    /// </summary>
    private float nitroOverTime;
    private float currentLerpTimeForSlowMotion;
    /// <summary>
    /// Set when a slow-time drain ends; Update refills the bar only while this is true.
    /// </summary>
    private bool startSlowTimeFill = false;
    /// <summary>
    /// The bar level at which the current refill began; the refill lerps from here to 1.
    /// </summary>
    private float slowFillStartAmount;

    #region Properties

    public HighSpeedPanel HighSpeedPanel
    {
        get { return highSpeedPanel; }
        set { highSpeedPanel = value; }
    }
    public ComboPanel ComboPanel
    {
        get { return comboPanel; }
        set { comboPanel = value; }
    }
    public WrongWayPanel WrongWayPanel
    {
        get { return wrongWayPanel; }
        set { wrongWayPanel = value; }
    }
    public RemainingTimePanel RemainingTimePanel
    {
        get { return remainingTimePanel; }
        set { remainingTimePanel = value; }
    }
    public HealthBarPanel HealthBarPanel
    {
        get { return healthBarPanel; }
        set { healthBarPanel = value; }
    }
    public DistanceWithThiefPanel DistanceWithThiefPanel
    {
        get { return distanceWithThiefPanel; }
        set { distanceWithThiefPanel = value; }
    }
    public LifeCountPanel LifeCountPanel
    {
        get { return lifeCountPanel; }
        set { lifeCountPanel = value; }
    }
    public ScorePanel ScorePanel
    {
        get { return scorePanel; }
        set { scorePanel = value; }
    }
    public Button NitroButton
    {
        get { return nitroButton; }
        set { nitroButton = value; }
    }
    public GaugeBar2D GaugeBar2D
    {
        get { return gaugeBar2D; }
    }

    #endregion

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();

        //texts
        distanceText = transform.FindChild("DistancePanel/DistanceMeters").GetComponent<Text>();
        recordText = transform.FindChild("DistancePanel/RecordMeters").GetComponent<Text>();
        speedUnitText = transform.FindChild("SpeedPanel/SpeedUnitText").GetComponent<Text>();

        //bonus buttons
        slowTimeButton = transform.Find("SlowTimeButton").GetComponent<Button>();
        slowTimeProgress = slowTimeButton.transform.Find("SlowTimeRemaining").GetComponent<Image>();
        nitroButton = transform.Find("NitroButton").GetComponent<Button>();
        nitroProgress = nitroButton.transform.Find("NitroRemaining").GetComponent<Image>();

        //close call
        closeCallParent = transform.Find("CloseCall");
        leftCloseCall = closeCallParent.Find("CloseCallLeftImage").GetComponent<RectTransform>();
        rightCloseCall = closeCallParent.Find("CloseCallRightImage").GetComponent<RectTransform>();

        //speed panel
        gaugeBar2D = transform.Find("SpeedPanel").GetComponent<GaugeBar2D>();

        // Must run after the text and gauge lookups above, because SetRecordText writes to all
        // three.
        SetRecordText(SaveManager.GetSpeedometerSetting());

        //activate the panel of the current game mode
        transform.Find("GameModeDependant").transform.GetChild((int)GameManager.gameMode).gameObject.SetActive(true);
    }

    private void Start()
    {
        // Clearing the delegate first drops every earlier subscriber, so only this HUD handles
        // power-up clicks.
        GameManager.instance.OnPowerUpClicked = null;
        GameManager.instance.OnPowerUpClicked += OnBonusClicked;

        //Free mode does not use bonuses
        if (GameManager.gameMode == GameManager.GameMode.FreeMode)
        {
            nitroButton.gameObject.SetActive(false);
            slowTimeButton.gameObject.SetActive(false);
        }
    }

    #region Update

    void Update()
    {
        if (startSlowTimeFill)
        {
            //"SlowTime" remaining fill amount
            if (!slowTimeButton.interactable && slowTimeProgress.fillAmount < 1f)
            {
                // The rate grows with speed and is divided by the part of the bar still to fill.
                // Example: starting from 0 at speed 50, each second adds about 100/1.01 ≈ 99, so
                // the bar reaches full after about 101 s. Starting from 0.5, it adds about 196 per
                // second and covers the remaining half in about 51 s. The 1.01 keeps the divisor
                // above zero even when the start amount is 1.
                currentLerpTimeForSlowMotion += Time.deltaTime * (GameManager.Player.SpeedWithoutEffects * 2f) / (1.01f - slowFillStartAmount);
                slowTimeProgress.fillAmount = Mathf.Lerp(slowFillStartAmount, 1f, currentLerpTimeForSlowMotion / lerpTimeForSlowMotion);

                //wait some seconds for slow time bonus activate
                if (slowTimeProgress.fillAmount >= 1f)
                {
                    // When full, the button unlocks and turns yellow, and the accumulator and flag
                    // are reset for the next use.
                    slowTimeButton.interactable = true;
                    slowTimeButton.transform.Find("SlowTimeRemaining").GetComponent<Image>().color = yellow;
                    currentLerpTimeForSlowMotion = 0f;
                    startSlowTimeFill = false;
                }
            }
        }

        // Polled every frame: once the nitro bar has drained to zero while SpeedBoost still
        // reports nitro, the power-up is ended.
        if (nitroProgress.fillAmount <= 0f && nitroButton.transform.GetComponent<SpeedBoost>().HasNitro == true)
        {
            nitroButton.transform.GetComponent<SpeedBoost>().EndPowerUp();
        }
    }

    #endregion

    #region CloseCallJob

    //Close Call score and image
    public void CloseCallJob(bool rightOrLeft, int currentCloseCallScore)
    {
        // True picks the right anchor; false picks the left.
        RectTransform closeCallRectTrans = leftCloseCall;
        if (rightOrLeft)
        {
            closeCallRectTrans = rightCloseCall;
        }

        // The popup is created from closeCallPrefab, parented under CloseCall, reset to unit
        // scale, placed at the chosen anchor's position and labelled with the score, e.g. 15 gives
        // "+15".
        newCloseCall = closeCallPrefab.Spawn();
        newCloseCall.transform.SetParent(closeCallParent);
        closeCallAnim = newCloseCall.GetComponent<CloseCallAnim>();

        closeCallAnim.ActiveRectTransform.localScale = new Vector3(1, 1, 1);
        closeCallAnim.ActiveRectTransform.anchoredPosition = closeCallRectTrans.anchoredPosition;

        closeCallAnim.ActiveText.text = string.Format("+{0:D}", currentCloseCallScore);

        closeCallAnim.StartCloseCallEffect();

        // Stops the previous close-call fill so it cannot overwrite the new target.
        if (closeCallEnum != null)
        {
            StopCoroutine(closeCallEnum);
        }

        // Each close-call point adds 1/200 of the bar over half a second. Example: a score of 20
        // adds 0.1. While the boost drains the bar, the charge is added at once and the drain goes
        // on from there.
        float toAmount = nitroProgress.fillAmount + ((float)currentCloseCallScore) / 200;
        if (enumNitro != null)
        {
            StopCoroutine(enumNitro);
            nitroProgress.fillAmount = toAmount;
            // Restarts the drain from the new level; NitroAction scales the saved full-bar time by
            // the current fill.
            NitroAction(nitroOverTime);
        }
        else
        {
            closeCallEnum = ProgressBarsFillAmountLerp(nitroProgress, 0.50f, toAmount);
            StartCoroutine(closeCallEnum);
        }

        // On the animated path the coroutine's first step has only reset the bar to its old value,
        // so this check sees the charge from earlier close calls. The button unlocks once that
        // reaches 0.1.
        if (nitroButton.transform.GetComponent<SpeedBoost>().HasNitro == false && nitroProgress.fillAmount >= 0.1f)
        {
            nitroButton.interactable = true;
            nitroButton.transform.GetComponent<SpeedBoost>().HasNitro = true;
            nitroButton.transform.Find("NitroRemaining").GetComponent<Image>().color = yellow;
        }
    }

    #endregion

    #region SlowTimeEnumerator & NitroEnumerator

    /// <summary>
    /// Moves the bar linearly from its current fill to toAmount over overTime seconds of Time.time.
    /// The final assignment lands exactly on the target. If overTime is 0 or less, the loop is
    /// skipped, so there is no division by zero.
    /// </summary>
    IEnumerator ProgressBarsFillAmountLerp(Image progressBar, float overTime, float toAmount)
    {
        float startTime = Time.time;
        float fillCur = progressBar.fillAmount;

        while (Time.time < startTime + overTime)
        {
            progressBar.fillAmount = Mathf.Lerp(fillCur, toAmount, (Time.time - startTime) / overTime);
            yield return null;
        }

        progressBar.fillAmount = toAmount;
    }

    #endregion

    #region SlowTime actions

    /// <summary>
    /// Locks the button and turns it orange, drains the bar to 0 over the bonus duration, then
    /// hands off to the refill in Update starting from the drained level.
    /// </summary>
    private IEnumerator SlowMotionAction(float overTime)
    {
        slowTimeButton.interactable = false;
        slowTimeButton.transform.Find("SlowTimeRemaining").GetComponent<Image>().color = orange;

        enumSlowTime = ProgressBarsFillAmountLerp(slowTimeProgress, overTime, 0f);
        yield return enumSlowTime;

        slowFillStartAmount = slowTimeProgress.fillAmount;
        startSlowTimeFill = true;
    }

    /// <summary>
    /// Ending the effect early starts the refill from wherever the drain stopped. Example: ending
    /// at 0.5 refills only the remaining half, at the faster rate shown in Update.
    /// </summary>
    private void SlowMotionEndAction()
    {
        if (enumSlowTime != null)
        {
            StopCoroutine(enumSlowTime);
        }
        // The action waiting on the drain is stopped too, so it does not start the refill later.
        if (enumSlowMotionAction != null)
        {
            StopCoroutine(enumSlowMotionAction);
        }

        slowFillStartAmount = slowTimeProgress.fillAmount;
        startSlowTimeFill = true;
    }

    #endregion

    #region Nitro Actions

    private void NitroAction(float overTime)
    {
        nitroOverTime = overTime;
        // The drain time scales with the remaining charge, so the bar always empties at the same
        // speed. Example: overTime 5 with fill 0.4 drains in 2 s.
        enumNitro = ProgressBarsFillAmountLerp(nitroProgress, overTime * nitroProgress.fillAmount, 0f);
        StartCoroutine(enumNitro);
    }

    /// <summary>
    /// Stops the drain and nulls enumNitro so later close calls go back to the animated fill. The
    /// button stays usable if any charge remains.
    /// </summary>
    private void NitroEndAction()
    {
        if (enumNitro != null)
        {
            StopCoroutine(enumNitro);
            enumNitro = null;
        }

        //Turn off button if speed boost is not active
        if (nitroProgress.fillAmount <= 0f)
        {
            // Only an empty bar clears HasNitro, locks the button and turns it orange.
            nitroButton.transform.GetComponent<SpeedBoost>().HasNitro = false;
            nitroButton.interactable = false;
            nitroButton.transform.Find("NitroRemaining").GetComponent<Image>().color = orange;
        }
    }

    #endregion

    //inputs that buttons need
    private void OnBonusClicked(int bonusID, float duration)
    {
        if (bonusID == 0)
        {
            enumSlowMotionAction = SlowMotionAction(duration);
            StartCoroutine(enumSlowMotionAction);
        }
        else if (bonusID == 1)
        {
            SlowMotionEndAction();
        }
        else if (bonusID == 2)
        {
            NitroAction(duration);
        }
        else
        {
            NitroEndAction();
        }
    }

    //at the end of the game, bonus buttons are locked
    public void DeactivateBonusButton()
    {
        slowTimeButton.interactable = false;
        nitroButton.interactable = false;
    }

    #region animations

    /// <summary>
    /// Fetches canvasGroup here if it is still null. The slide always starts from x = -80, not the
    /// current position, and reaches 0 over 0.5 s while alpha tweens to 1.
    /// </summary>
    public void Show()
    {
        if (canvasGroup == null)
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }

        RectTransform rect = canvasGroup.GetComponent<RectTransform>();
        SimpleTweener.AddTween(
                () => new Vector2(-80f, 0f),
                x => rect.anchoredPosition = x,
                Vector2.zero,
                0.5f);

        SimpleTweener.AddTween(
            () => canvasGroup.alpha,
            x => canvasGroup.alpha = x,
            1,
            0.5f);
    }

    /// <summary>
    /// Mirrors Show with ease-in: slides from 0 out to x = -80 and fades alpha to 0 over 0.5 s.
    /// </summary>
    public void Hide()
    {
        RectTransform rect = canvasGroup.GetComponent<RectTransform>();
        SimpleTweener.AddTween(
             () => Vector2.zero,
             x => rect.anchoredPosition = x,
             new Vector2(-80f, 0f),
             0.5f).Ease(Easing.EaseIn);

        SimpleTweener.AddTween(
            () => canvasGroup.alpha,
            x => canvasGroup.alpha = x,
            0,
            0.5f).Ease(Easing.EaseIn);
    }

    public void OnNewRecord()
    {
        //data in the upper left corner gets kick if new record point is taken
        RectTransform distRect = distanceText.GetComponent<RectTransform>();
        RectTransform recordRect = recordText.GetComponent<RectTransform>();

        // Both texts kick toward 1.5x scale over 0.5 s; the record text starts 0.1 s after the
        // distance text.
        SimpleTweener.AddTween(
                () => distRect.localScale,
                x => distRect.localScale = x,
                1.5f * Vector3.one,
                0.5f).Ease(Easing.EaseKick);

        SimpleTweener.AddTween(
                () => recordRect.localScale,
                x => recordRect.localScale = x,
                1.5f * Vector3.one,
                0.5f)
            .Delay(0.1f).Ease(Easing.EaseKick);
    }

    #endregion

    /// <summary>
    /// ID 0 selects kilometres; any other ID selects miles, with 0.62 as the km-to-mile factor used
    /// for distances.
    /// </summary>
    public void SetRecordText(int speedometerID)
    {
        if (speedometerID == 0)
        {
            recordText.text = "km";
            speedUnitText.text = "kmh";
            gaugeBar2D.DistanceUnitMult = 1f;
        }
        else
        {
            recordText.text = "mi.";
            speedUnitText.text = "mph";
            gaugeBar2D.DistanceUnitMult = 0.62f;
        }
    }

    public string GetRecordText()
    {
        return recordText.text;
    }

    //Show meters driven
    public void SetDistanceText(float distance)
    {
        // Example: distance 10 shows "10.0" with kilometres and "6.2" with miles.
        distanceText.text = string.Format("{0:F1}", distance * gaugeBar2D.DistanceUnitMult);
    }

    //Show score
    public void SetScoreText(int totalScore)
    {
        // Does nothing until a ScorePanel has been assigned through its property.
        if (scorePanel != null)
        {
            scorePanel.SetScoreText(totalScore);
        }
    }

    #region Button Clicks

    //UI Button Click
    public void CycleCamera()
    {
        GameManager.Player.VehicleCameraController.CycleCamera();
    }
    #endregion
}
