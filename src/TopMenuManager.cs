/*
 * Keeps the top menu's coin counter and experience bar in step with saved data. Awake registers
 * the instance and caches the widgets, and OnEnable shows the current values. SetCoinText counts
 * the coins up from the last shown value. ChangeExperiencePercentage fills the bar once for each
 * level gained before settling on the current percentage.
 */
using SimpleTween;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class TopMenuManager : MonoBehaviour {

    private static TopMenuManager instance;
    public static TopMenuManager Instance {
        get {
            return instance;
        }
    }

    Text coinText;
    int lastCoinCount;

    Image experienceBar;
    Text experienceLevel;

    public Text CoinText {
        get {
            return coinText;
        }

        set {
            coinText = value;
        }
    }

    void Awake() {
        // Each Awake overwrites the static instance, so Instance returns the most recently
        // awakened one.
        instance = this;
        coinText = transform.Find("TopRightMenu/GoToInAppButton/MoneyContainer/CoinText").GetComponent<Text>();
        experienceLevel = transform.Find("TopRightMenu/Experience/ExperienceBarContainer/LevelNumberText").GetComponent<Text>();
        experienceBar = transform.Find("TopRightMenu/Experience/ExperienceBarContainer/Bar").GetComponent<Image>();

    }

    void OnEnable() {
        // Starting point for the next coin animation.
        lastCoinCount = (int)SaveManager.CoinCount;
        // For example, 12345 shows as "12,345" in a culture that groups with commas.
        coinText.text = string.Format("{0:0,0}", SaveManager.CoinCount);
        experienceLevel.text = GameManager.instance.ExperienceHolder.GetExperienceLevel().ToString();
        experienceBar.fillAmount = GameManager.instance.ExperienceHolder.GetExperiencePercentage();
    }

    public void ChangeExperiencePercentage() {
        ExperiencePercentageRecursive(GameManager.instance.ExperienceHolder.LevelUp);
    }

    /// <summary>
    /// Each step continues from the tween's completion callback, so the fills play one after
    /// another. For a gain of 2 levels at level L, the bar fills, resets and shows L-1, then fills
    /// again and shows L. Init then runs and the bar tweens to the current percentage.
    /// </summary>
    private void ExperiencePercentageRecursive(int levelUp) {
        if (levelUp > 0) {

            SimpleTweener.AddTween(() => { return experienceBar.fillAmount; }, (x) => { experienceBar.fillAmount = (float)x; }, 1, 1f).Ease(Easing.EaseLinear).OnCompleted(() => {
                experienceBar.fillAmount = 0f;
                experienceLevel.text = (GameManager.instance.ExperienceHolder.GetExperienceLevel() - (levelUp - 1)).ToString();
                ExperiencePercentageRecursive(levelUp - 1);
            });

        } else {
            GameManager.instance.ExperienceHolder.Init();

            SimpleTweener.AddTween(() => { return experienceBar.fillAmount; }, (x) => { experienceBar.fillAmount = (float)x; }, GameManager.instance.ExperienceHolder.GetExperiencePercentage(), 1f).Ease(Easing.EaseLinear);
            experienceLevel.text = GameManager.instance.ExperienceHolder.GetExperienceLevel().ToString();

        }
    }

    public void SetCoinText() {
        // Started by name, which allows StopCoroutine("CoinAnim"): a count still running stops first.
        StopCoroutine("CoinAnim");
        StartCoroutine("CoinAnim");
    }

    IEnumerator CoinAnim() {
        SoundManager.PlayCashSfx(SoundManager.cashRegisterAudio);
        int newCoin = (int)SaveManager.CoinCount;
        float overTime = 0.75f;

        coinText.text = string.Format("{0:0,0}", lastCoinCount);
        // With no change there is no count-up, but the cash sound has still played.
        if (lastCoinCount != newCoin) {


            var startTime = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < startTime + overTime) {
                // Interpolates over 0.75 real seconds, e.g. counting from 1000 to 2000 shows 1,500
                // at the midpoint.
                coinText.text = string.Format("{0:0,0}", Mathf.Lerp(lastCoinCount, newCoin, (Time.realtimeSinceStartup - startTime) / overTime));
                yield return null;
            }

        }

        yield return null;
        coinText.text = string.Format("{0:0,0}", newCoin);
        // Remembered so the next call counts up from this value.
        lastCoinCount = newCoin;
    }

    public void ShowLeaderBoard() {
        SoundManager.PlaySfx(SoundManager.buttonPressedAudio);
        GarnorexGameServices.Instance.ShowLeaderBoard();
    }

    public void ShowAchievements() {
        SoundManager.PlaySfx(SoundManager.buttonPressedAudio);
        GarnorexGameServices.Instance.ShowAchievements();
    }
}
