/*
 * Slides a HUD panel out and shows a running high-speed time while HighSpeedActive is true.
 * ActivateHighSpeedPanel starts a stretch. The timer starts only when the half-second slide ends,
 * and a coroutine then refreshes the text every 0.1 s. GetHighSpeedDuration ends the stretch. It
 * returns and clears the timer, shows the time in green, and after 1 s slides the panel home. The
 * Timer advances in Update, and Start registers the panel on the HUD, where GameManager.GameOver
 * checks HighSpeedActive.
 */
using SimpleTween;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Twin of WrongWayPanel for driving above 99: slides out and counts the high-speed time, which
/// follows game speed through Timer.
/// </summary>
public class HighSpeedPanel : MonoBehaviour
{
    /// <summary>
    /// The tweens are kept so a new activation can cancel any slide still running.
    /// </summary>
    private Tween highSpeedTween;
    private Tween highSpeedTween2;
    private RectTransform highSpeedRect;
    /// <summary>
    /// The home position the panel returns to, and the colour the text returns to.
    /// </summary>
    private Vector2 highSpeedPanelLoc;
    private Text highSpeedText;
    private Color32 highSpeedPrevColor;
    private Timer highSpeedTimer;

    public bool HighSpeedActive { get; set; }

    /// <summary>
    /// Caches the home position and the starting colour before any tween moves or recolours them.
    /// </summary>
    void Awake()
    {
        highSpeedText = transform.Find("HighSpeedText").GetComponent<Text>();
        highSpeedRect = transform.GetComponent<RectTransform>();
        highSpeedPanelLoc = highSpeedRect.anchoredPosition;
        highSpeedPrevColor = highSpeedText.color;
    }

    /// <summary>
    /// Coroutines stop when the object is deactivated, so the display loop restarts here if the
    /// stretch is still open.
    /// </summary>
    private void OnEnable()
    {
        if (HighSpeedActive)
            StartCoroutine(UpdateHighSpeedTimer());
    }

    void Start()
    {
        // Registers on the HUD so GameOver can bank an open stretch.
        GameManager.MenuManager.HUD.HighSpeedPanel = this;
        highSpeedTimer = new Timer();
    }

    void Update()
    {
        highSpeedTimer.Update();
    }

    public void ActivateHighSpeedPanel()
    {
        // Cancels any return slide still running and restores the colour, so a new stretch can
        // begin while the last time still shows in green.
        SimpleTweener.RemoveTween(highSpeedTween);
        SimpleTweener.RemoveTween(highSpeedTween2);
        highSpeedText.color = highSpeedPrevColor;
        HighSpeedActive = true;

        // Counting starts when the slide ends, as on the wrong-way panel.
        highSpeedTween = SimpleTweener.AddTween<Vector2>(() => highSpeedRect.anchoredPosition, x => highSpeedRect.anchoredPosition = x,
            new Vector2(highSpeedPanelLoc.x + 202, highSpeedPanelLoc.y), 0.5f).Ease(Easing.EaseIn).OnCompleted(() =>
        {
            // StartCoroutine needs an active object, and the panel may have been switched off
            // during the slide.
            if (gameObject.activeInHierarchy)
            {
                highSpeedTimer.StartTimer();
                StartCoroutine(UpdateHighSpeedTimer());
            }
        });
    }

    private IEnumerator UpdateHighSpeedTimer()
    {
        // The loop ends once GetHighSpeedDuration clears HighSpeedActive.
        while (HighSpeedActive)
        {
            // One decimal place: 12.34 is shown as "12.3".
            highSpeedText.text = string.Format("{0:F1}", highSpeedTimer.TotalTime);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Ends the stretch and returns its time; the panel shows it in green for 1 s, then slides back.
    /// </summary>
    public float GetHighSpeedDuration()
    {
        // The total is read, then reset, so the next stretch counts from zero.
        highSpeedTimer.FinishTimer();
        float highSpeedDuration = highSpeedTimer.TotalTime;
        highSpeedTimer.ResetTotalTime();
        HighSpeedActive = false;

        highSpeedText.text = string.Format("{0:F1}", highSpeedDuration);
        highSpeedText.color = Color.green;

        // The tween targets the slid-out position it already has, so it mostly holds the panel
        // there for 1 s before the return.
        highSpeedTween = SimpleTweener.AddTween<Vector2>(() => highSpeedRect.anchoredPosition, x => highSpeedRect.anchoredPosition = x,
            new Vector2(highSpeedPanelLoc.x + 202, highSpeedPanelLoc.y), 1f).OnCompleted(() =>
        {
            if (!gameObject.activeInHierarchy)
                return;
            // Slides back home over 1 s. The green text only goes back to its old colour if the
            // object is still active then.
            highSpeedTween2 = SimpleTweener.AddTween<Vector2>(() => highSpeedRect.anchoredPosition, x => highSpeedRect.anchoredPosition = x,
                highSpeedPanelLoc, 1f).Ease(Easing.EaseOut).OnCompleted(() =>
            {
                if (gameObject.activeInHierarchy)
                    highSpeedText.color = highSpeedPrevColor;
            });
        });

        // The time of the stretch, in Timer's units.
        return highSpeedDuration;
    }
}
