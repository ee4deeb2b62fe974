/*
 * Shows the end-of-level results. On a fresh Show it turns the run's close calls, distance, and
 * high-speed and wrong-way times into coins and experience, credits them, and updates the saved
 * best score and best distance. It then animates the labels with tweens, and the final coin
 * tween's completion requests an interstitial and reveals the bottom menu. Interstitial rates come
 * from JSON data. In time attack it also drops in one to five stars by score, and a rewarded video
 * can later credit the same coins a second time.
 */
using I2.Loc;
using SimpleTween;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RestartMenu : MenuScreen
{
    private Transform scoreDetailArea;
    private Transform scoreArea;
    private Text distanceText;
    private Text distanceCoinText;
    private Text highSpeedText;
    private Text highSpeedCoinText;
    private Text wrongWayText;
    private Text wrongWayCoinText;
    private Text closeCallText;
    private Text closeCallCoinText;
    private Text experienceText;
    private StarClass[] starArray;
    private Text scoreText;
    private Text bestScoreText;
    private Text coinText;
    private Transform newTextField;
    private Scene currentScene;
    /// <summary>
    /// Coins from the last fresh Show; OnWatchVideoCompleted credits this amount a second time, so
    /// a video doubles the payout.
    /// </summary>
    private int coinValue;
    private GameObject bottomMenu;
    /// <summary>
    /// Run score kept from the last fresh Show; StarAnimation reads it even when Show skips the
    /// result step.
    /// </summary>
    private float score;
    private GameObject doubleCoinsButton;
    private GameObject doubleCoinsCompleted;
    
    private Text levelNameText;
    /// <summary>
    /// Rates passed to ShowInterstitialAd; these initial values are replaced in Awake and again
    /// whenever the JSON reader raises OnJSONDataChange.
    /// </summary>
    private int normalInterstitialRate = 92;
    private int timeAttackInterstitialRate = 70;

    protected override void Awake()
    {
        base.Awake();

        // Every path below must exist under this object: FindChild returns null for a missing one,
        // and the member access then throws and aborts Awake.
        bottomMenu = transform.FindChild("BottomMenu").gameObject;
        distanceText = transform.FindChild("ScoreDetailArea/Distance/Distance/DistanceText").GetComponent<Text>();
        distanceCoinText = transform.FindChild("ScoreDetailArea/Distance/DistanceCoin/CoinText").GetComponent<Text>();
        highSpeedText = transform.FindChild("ScoreDetailArea/HighSpeed/HighSpeed/HighSpeedText").GetComponent<Text>();
        highSpeedCoinText = transform.FindChild("ScoreDetailArea/HighSpeed/HighSpeedCoin/CoinText").GetComponent<Text>();
        wrongWayText = transform.FindChild("ScoreDetailArea/WrongWay/WrongWay/WrongWayText").GetComponent<Text>();
        wrongWayCoinText = transform.FindChild("ScoreDetailArea/WrongWay/WrongWayCoin/CoinText").GetComponent<Text>();
        closeCallText = transform.FindChild("ScoreDetailArea/CloseCall/CloseCall/CloseCallText").GetComponent<Text>();
        closeCallCoinText = transform.FindChild("ScoreDetailArea/CloseCall/CloseCallCoin/CoinText").GetComponent<Text>();

        doubleCoinsButton = transform.FindChild("ScoreDetailArea/Money/DoubleCoin/WatchVideoButton").gameObject;
        doubleCoinsCompleted = transform.FindChild("ScoreDetailArea/Money/DoubleCoin/VideoCompleted").gameObject;

        scoreText = transform.FindChild("ScoreArea/ScoreField/ScoreText").GetComponent<Text>();
        coinText = transform.FindChild("ScoreDetailArea/Money/EarnedCoins/CoinText").GetComponent<Text>();
        bestScoreText = transform.FindChild("ScoreArea/BestScore/BestScoreText").GetComponent<Text>();
        // Stars come back in hierarchy order; StarAnimation treats indices 0 to 4 as the first to
        // fifth star, so a five-star result needs five of them.
        starArray = transform.FindChild("ScoreArea/StarField").GetComponentsInChildren<StarClass>();
        // The whole star field stays hidden unless a time-attack result shows it in StarAnimation.
        starArray[0].transform.parent.gameObject.SetActive(false);
        newTextField = transform.FindChild("NewTextField");
        levelNameText = transform.Find("LevelNameArea/LevelNameText").GetComponent<Text>();

        experienceText = transform.FindChild("ExperienceGained/ExpGainedText").GetComponent<Text>();

        coinValue = 0;
        currentScene = SceneManager.GetActiveScene();
        // Hidden until SetHighestScore finds a new best.
        newTextField.gameObject.SetActive(false);

        // Subscribes first, then calls once by hand so the rates come from current JSON data
        // before any Show; the bool argument is ignored.
        GarnorexJSONReader.Instance.OnJSONDataChange += ChangeInterstitialRatings;
        ChangeInterstitialRatings(true);
    }

    private void ChangeVisualsToTimeAttack()
    {
        // Only enables the overlay panel; nothing here turns it off again, so it stays on for
        // later shows of this screen.
        transform.Find("TimeAttackRestartPanel").gameObject.SetActive(true);
    }

    public override void Show(float fade, TransitionDirection direction, Callback callback)
    {
        // The banner and the level-end count run on every Show, whatever the direction.
        GarnorexAds.ShowBannerAd();
        SaveManager.IncreaseLevelEndCount();
        levelNameText.text = GameManager.LevelName;

        // Only a None transition computes and credits the run; any other direction re-shows the
        // panel with its previous labels and pays nothing.
        if (direction == TransitionDirection.None)
        {
            float result = 0.0f;
            score = GameManager.ScoreManager.TotalScore;
            float distance = GameManager.LevelManager.TotalDistance;
            int closeCallScore = GameManager.ScoreManager.CloseCallScore;
            float highSpeedDuration = GameManager.ScoreManager.HighSpeedDuration;
            float wrongWayDuration = GameManager.ScoreManager.WrongWayDuration;

            // Each source rounds up on its own. Example: 100 close-call points give 55, a distance
            // of 1234 gives ceil(246.8)=247, 2.3 s of high speed gives ceil(57.5)=58 and no wrong
            // way gives 0, so coinValue is 360.
            int closeCallCoin = Mathf.CeilToInt(closeCallScore * 0.55f);
            int distanceCoin = Mathf.CeilToInt(distance * 0.2f);
            int highSpeedCoin = Mathf.CeilToInt(highSpeedDuration * 25f);
            int wrongWayCoin = Mathf.CeilToInt(wrongWayDuration * 35f);


            coinValue = closeCallCoin + distanceCoin + highSpeedCoin + wrongWayCoin;
            
            // Distance coins count twice, once inside coinValue and again at 0.91 each. With the
            // example, 360*0.11 + 0.91*247 = 39.6 + 224.77 = 264.37, which is shown truncated as
            // 264 and added in full.
            float experienceGained = (coinValue * 0.11f) + 0.91f * distanceCoin;

            experienceText.text = ((int)experienceGained).ToString();
            GameManager.instance.ExperienceHolder.AddExperiencePoints(experienceGained);
            TopMenuManager.Instance.ChangeExperiencePercentage();


            // Time attack swaps in its panel and hides both double-coin widgets, so no video
            // doubling is offered in that mode.
            if (GameManager.gameMode == GameManager.GameMode.TimeAttack)
            {
                ChangeVisualsToTimeAttack();
                doubleCoinsButton.SetActive(false);
                doubleCoinsCompleted.SetActive(false);
            }

            // The analytics hook is a delegate that may be unassigned; the event is logged only
            // when something is attached.
            if (GarnorexAnalytics.Instance.LogEarnVirtualCurrencyFromLevel != null)
                GarnorexAnalytics.Instance.LogEarnVirtualCurrencyFromLevel("End Of The Level", GameManager.LevelName, GameManager.gameMode.ToString(), string.Format("Vehicle{0:D2}", GameManager.GetCarIndex()), "Coins", coinValue);



            // The stored best is read before SetHighestScore, which may overwrite it with this
            // run's score.
            result = SaveManager.GetGameModeScore(GameManager.gameMode.ToString());

            // Coins are credited in full here at once; the tweens below only animate the labels.
            SaveManager.AddCoinsWithoutAnimation(coinValue);

            // The per-level best distance is saved rounded up, so 1234.2 is stored as 1235.
            if (distance > SaveManager.GetTotalDistance(GameManager.LevelName))
            {
                SaveManager.SetTotalDistance(GameManager.LevelName, Mathf.CeilToInt(distance));
            }

            SetHighestScore(score, result);

            // Distance is scaled by the HUD's unit multiplier and divided by 1000 with one
            // decimal; with a multiplier of 1, 1234 shows as 1.2.
            distanceText.text = ((distance * GameManager.MenuManager.HUD.GaugeBar2D.DistanceUnitMult) / (1000)).ToString("F1") + " " + GameManager.MenuManager.HUD.GetRecordText();
            // The {0:0,0} format groups thousands and pads to at least two digits, so 5 shows as
            // 05 and 12345 as 12,345.
            scoreText.text = string.Format("{0:0,0}", UnityEngine.Mathf.CeilToInt(score));
            closeCallText.text = closeCallScore.ToString() + " " + ScriptLocalization.Get("Pts");
            highSpeedText.text = highSpeedDuration.ToString("F1") + " " + ScriptLocalization.Get("Sec");
            wrongWayText.text = wrongWayDuration.ToString("F1") + " " + ScriptLocalization.Get("Sec");


            // Each row counts up from 0 over 0.5 s after a 0.1 s delay; the completion then writes
            // the grouped final text, because the per-step text is plain ToString.
            SimpleTweener.AddTween(() => 0, (x) => distanceCoinText.text = x.ToString(), distanceCoin, 0.5f).Delay(0.1f).OnCompleted(() => 
            {
                distanceCoinText.text = string.Format("{0:0,0}", distanceCoin);
            });
            SimpleTweener.AddTween(() => 0, (x) => highSpeedCoinText.text = x.ToString(), highSpeedCoin, 0.5f).Delay(0.1f).OnCompleted(() =>
            {
                highSpeedCoinText.text = string.Format("{0:0,0}", highSpeedCoin);
            });
            SimpleTweener.AddTween(() => 0, (x) => closeCallCoinText.text = x.ToString(), closeCallCoin, 0.5f).Delay(0.1f).OnCompleted(() =>
            {
                closeCallCoinText.text = string.Format("{0:0,0}", closeCallCoin);
            });

            // The wrong-way row is shown and counted only in two-way mode; in other modes
            // wrongWayCoin still counts toward coinValue.
            if (GameManager.gameMode == GameManager.GameMode.TwoWay)
            {
                transform.Find("ScoreDetailArea/WrongWay").gameObject.SetActive(true);
                SimpleTweener.AddTween(() => 0, (x) => wrongWayCoinText.text = x.ToString(), wrongWayCoin, 0.5f).Delay(0.1f);
            }
            
            // The total starts after 0.5 s, later than the rows, and its completion drives the
            // rest: the coin animation, the interstitial request and the bottom menu.
            SimpleTweener.AddTween(() => 0, (x) => coinText.text = Mathf.CeilToInt(x).ToString(), coinValue, 0.5f).Delay(0.5f).OnCompleted(() => 
            {
                coinText.text = string.Format("{0:0,0}", coinValue);
                SaveManager.PlayCoinAnimationAndSetText_2();
                if (GameManager.gameMode == GameManager.GameMode.TimeAttack)
                {
                    GarnorexAds.ShowInterstitialAd(timeAttackInterstitialRate);
                }
                else
                {
                    // Outside time attack, runs under 2000 use 55% of the normal rate, e.g.
                    // (int)(92*0.55)=50, and mid-length runs use the full rate; runs of 20000 or
                    // more request none.
                    if (GameManager.LevelManager.TotalDistance < 2000)
                        GarnorexAds.ShowInterstitialAd((int)(normalInterstitialRate * 0.55f));
                    else if (GameManager.LevelManager.TotalDistance > 2000 && GameManager.LevelManager.TotalDistance < 20000)
                        GarnorexAds.ShowInterstitialAd(normalInterstitialRate);
                }
                bottomMenu.SetActive(true);
            });

            SoundManager.PlayCoinWithTime(1);
        }

        // Base Show runs after the labels are filled, for every direction.
        base.Show(fade, direction, callback);

        // Uses the score field, so on a show with any other direction the stars reflect the last
        // computed run.
        if (GameManager.gameMode == GameManager.GameMode.TimeAttack)
        {
            StarAnimation(score);
        }

    }

    /// <summary>
    /// The bool argument is ignored; both rates are re-read from the converter.
    /// </summary>
    private void ChangeInterstitialRatings(bool condition)
    {
        normalInterstitialRate = GarnorexJSONReader.Instance.GarnorexDataConverter.NormalInterstitialPercentage;
        timeAttackInterstitialRate = GarnorexJSONReader.Instance.GarnorexDataConverter.TimeAttackInterstitialPercentage;
    }

    private void StarAnimation(float score)
    {

        int starCount = 0;

        // Score thresholds: below 500 gives 1 star, below 2000 gives 2, below 3750 gives 3, below
        // 5500 gives 4, and anything else gives 5. For example, a score of 2500 gives 3.
        if (score < 500)
        {
            starCount = 1;
        }
        else if (score < 2000)
        {
            starCount = 2;
        }
        else if (score < 3750)
        {
            starCount = 3;
        }
        else if (score < 5500)
        {
            starCount = 4;
        }
        else
        {
            starCount = 5;
        }

        starArray[0].transform.parent.gameObject.SetActive(true);
        
        for (int i = 0; i < starArray.Length; i++)
        {
            // Earned stars move to a start point 500 up and (i-2)*100 across from their resting
            // starLoc, so star 0 starts 200 left and star 4 starts 200 right; unearned stars are
            // hidden.
            if (i < starCount)
                starArray[i].StarRectTransform.anchoredPosition = new Vector2(starArray[i].starLoc.x + (i - 2) * 100, starArray[i].starLoc.y + 500);
            else
                starArray[i].StarRectTransform.gameObject.SetActive(false);
        }

        // Stars drop back to starLoc one after another, each over 0.5 s with ease-in; each
        // completion plays the hit sound and starts the next star while starCount allows.
        if (starCount >= 1)
        {
            SimpleTweener.AddTween(() => starArray[0].StarRectTransform.anchoredPosition,
                                                        (x) => starArray[0].StarRectTransform.anchoredPosition = x,
                                                        new Vector2(starArray[0].starLoc.x, starArray[0].starLoc.y), 0.5f).Ease(Easing.EaseIn).OnCompleted(() =>
            {
                SoundManager.PlayBonusSfx(SoundManager.starHitAudio);
                if (starCount >= 2)
                {
                    SimpleTweener.AddTween(() => starArray[1].StarRectTransform.anchoredPosition,
                                                        (x) => starArray[1].StarRectTransform.anchoredPosition = x,
                                                        new Vector2(starArray[1].starLoc.x, starArray[1].starLoc.y), 0.5f).Ease(Easing.EaseIn).OnCompleted(() =>
                                                        {
                                                            SoundManager.PlayBonusSfx(SoundManager.starHitAudio);
                                                            if (starCount >= 3)
                                                            {
                                                                SimpleTweener.AddTween(() => starArray[2].StarRectTransform.anchoredPosition, (x) => starArray[2].StarRectTransform.anchoredPosition = x, new Vector2(starArray[2].starLoc.x, starArray[2].starLoc.y), 0.5f).Ease(Easing.EaseIn).OnCompleted(() =>
                                                                {
                                                                    SoundManager.PlayBonusSfx(SoundManager.starHitAudio);
                                                                    if (starCount >= 4)
                                                                    {
                                                                        SimpleTweener.AddTween(() => starArray[3].StarRectTransform.anchoredPosition, (x) => starArray[3].StarRectTransform.anchoredPosition = x, new Vector2(starArray[3].starLoc.x, starArray[3].starLoc.y), 0.5f).Ease(Easing.EaseIn).OnCompleted(() =>
                                                                        {
                                                                            SoundManager.PlayBonusSfx(SoundManager.starHitAudio);
                                                                            if (starCount >= 5)
                                                                            {
                                                                                SoundManager.PlayBonusSfx(SoundManager.starHitAudio);
                                                                                SimpleTweener.AddTween(() => starArray[4].StarRectTransform.anchoredPosition, (x) => starArray[4].StarRectTransform.anchoredPosition = x, new Vector2(starArray[4].starLoc.x, starArray[4].starLoc.y), 0.5f).Ease(Easing.EaseIn).OnCompleted(() =>
                                                                                {
                                                                                    SoundManager.PlayBonusSfx(SoundManager.starHitAudio);
                                                                                });
                                                                            }
                                                                        });
                                                                    }
                                                                });
                                                            }
                                                        });
                }
            });
        }
    }

    /// <summary>
    /// Requests a rewarded ad with argument 1 and credits nothing itself.
    /// </summary>
    public void WatchVideoToDoubleCoins()
    {
        GarnorexUnityAds.Instance.ShowRewardedAd(1);
    }


    /// <summary>
    /// Credits coinValue again, so the run pays twice in total. It swaps the button for the
    /// completed marker and counts the label from coinValue to double after 0.8 s, so 360 becomes
    /// 720.
    /// </summary>
    public void OnWatchVideoCompleted()
    {
        if (GarnorexAnalytics.Instance.LogEarnVirtualCurrencyFromLevel != null)
            GarnorexAnalytics.Instance.LogEarnVirtualCurrencyFromLevel("Watch Video", GameManager.LevelName, GameManager.gameMode.ToString(), string.Format("Vehicle{0:D2}", GameManager.GetCarIndex()), "Coins", coinValue);

        SaveManager.AddCoins(coinValue);
        doubleCoinsButton.SetActive(false);
        doubleCoinsCompleted.SetActive(true);

        SimpleTweener.AddTween(() => (float)coinValue, (x) => coinText.text = Mathf.CeilToInt(x).ToString(), coinValue * 2f, 0.5f).Delay(0.8f).OnCompleted(() => coinText.text = string.Format("{0:0,0}", coinValue * 2));
    }

    /// <summary>
    /// A new best must be strictly greater; a tie keeps the old value and shows no marker. A new
    /// best is pushed to the leaderboard and saved under the game mode's name.
    /// </summary>
    public void SetHighestScore(float score, float oldHighestScore)
    {

        if (score > oldHighestScore)
        {
            bestScoreText.text = string.Format("{0:0,0}", UnityEngine.Mathf.CeilToInt(score));
            newTextField.gameObject.SetActive(true);

            GarnorexGameServices.Instance.PushScoreToLeaderBoard(GameManager.gameMode.ToString(), score);
            SaveManager.SetGameModeScore(GameManager.gameMode.ToString(), score);
        }
        else
        {
            bestScoreText.text = string.Format("{0:0,0}", UnityEngine.Mathf.CeilToInt(oldHighestScore));
        }
    }

    /// <summary>
    /// The target scale is fixed at call time: amount 1.2 on a scale of 1 tweens toward 1.2 under
    /// the kick easing.
    /// </summary>
    private void KickItem(Transform item, float amount, float time)
    {
        SimpleTweener.AddTween(() => item.localScale, (x) => item.localScale = x, amount * item.localScale, time).Ease(Easing.EaseKick);
    }
}
