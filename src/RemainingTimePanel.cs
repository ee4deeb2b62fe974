/*
 * Runs the chase countdown bar and its number. On first enable it starts a linear tween on the
 * bar's fill that calls GameOver when it completes. Each enable restarts UpdateRemainingTime,
 * which RabbitCar also runs as a nested coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RemainingTimePanel : MonoBehaviour {

    [SerializeField] private int totalTime = 100;
    
    // Inner variables
    private Image remainingTimeProgress;
    private Text remainingTimeText;
    private bool firstStart;

    // Use this for initialization
    void Awake()
    {
        remainingTimeProgress = transform.Find("SlowTimeRemaining").GetComponent<Image>();
        remainingTimeText = transform.Find("RemainingtimeText").GetComponent<Text>();
        firstStart = true;
    }

    public IEnumerator UpdateRemainingTime()
    {
        // Slow update, normal
        while (remainingTimeProgress != null && remainingTimeProgress.fillAmount > 0.05f)
        {
            // Shows the fill times totalTime plus one: half fill with totalTime 100 shows 51.
            remainingTimeText.text = ((int)(remainingTimeProgress.fillAmount * totalTime) + 1).ToString();
            yield return new WaitForSeconds(0.25f);
        }
        // Faster update, nearly end
        while (remainingTimeProgress != null && remainingTimeProgress.fillAmount > 0f)
        {
            SoundManager.PlaySfx("TickTock");
            remainingTimeText.text = ((int)(remainingTimeProgress.fillAmount * totalTime) + 1).ToString();
            yield return new WaitForSeconds(1f);
        }

        if (remainingTimeText != null)
        {
            remainingTimeText.text = 0.ToString();
        }
    }

    // Tween for lerping timer bar till slide down
    void StartTheFillAmountTween()
    {
        SimpleTween.SimpleTweener.AddTween(() => remainingTimeProgress.fillAmount, x => remainingTimeProgress.fillAmount = x, 0, totalTime).
            Ease(SimpleTween.Easing.EaseLinear).OnCompleted(() =>
        {
            GameManager.instance.GameOver();
        });
    }

    // Use this for initialization
    void Start()
    {
        GameManager.MenuManager.HUD.RemainingTimePanel = this;        
    }

    private void OnEnable()
    {
        // The tween starts only once, so re-enabling the panel resumes the bar rather than
        // resetting it.
        if(firstStart)
        {
            StartTheFillAmountTween();
            firstStart = false;
        }

        // Started by name so it can be stopped by name before restarting.
        StopCoroutine("UpdateRemainingTime");
        StartCoroutine("UpdateRemainingTime");
    }
}
