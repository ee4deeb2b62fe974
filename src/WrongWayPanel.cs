/*
 * Runs the wrong-way HUD panel: it slides the panel in, shows a running time while the flag is
 * set, then shows the final time in green and slides back. Start registers this instance with the
 * HUD and creates the Timer that Update advances each frame. ActivateWrongWayPanel slides the
 * panel 202 units right and, once the slide ends, starts the timer and a coroutine that refreshes
 * the text every 0.1 s. GetWrongWayDuration stops and resets the timer, clears the flag so the
 * coroutine ends, and chains two tweens: one to the shown position, then one back home that also
 * restores the text colour.
 */
using SimpleTween;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class WrongWayPanel : MonoBehaviour
{
    private Tween wrongWayTween;
    private Tween wrongWayTween2;
    private RectTransform wrongWayRect;
    private Vector2 wrongWayPanelLoc;
    private Text wrongWayText;
    private Color32 wrongWayPrevColor;

    private bool wrongWayActive;
    public bool WrongWayActive
    {
        get { return wrongWayActive; }
        set { wrongWayActive = value; }
    }

    private Timer wrongWayTimer;

    void Awake()
    {
        wrongWayText = transform.Find("WrongWayText").GetComponent<Text>();
        wrongWayRect = transform.GetComponent<RectTransform>();
        // The home position is recorded once, and every slide targets an offset from it, so
        // repeated activations do not drift.
        wrongWayPanelLoc = wrongWayRect.anchoredPosition;

        // The original colour is kept so the green finish colour can be undone.
        wrongWayPrevColor = wrongWayText.color;

        wrongWayActive = false;
    }

    private void OnEnable()
    {
        // Unity stops coroutines when the object is deactivated, so the display loop is restarted
        // if the panel comes back during an episode.
        if (wrongWayActive) {
            StartCoroutine(UpdateWrongWayTimer());
        }
    }

    void Start()
    {
        GameManager.MenuManager.HUD.WrongWayPanel = this;
        wrongWayTimer = new Timer();
    }

    void Update()
    {
        wrongWayTimer.Update();
    }

    public void ActivateWrongWayPanel()
    {
        // Removes an in-flight show or hide and restores the colour, so the panel does not stay
        // green.
        if (wrongWayTween != null)
        {
            SimpleTweener.RemoveTween(wrongWayTween);

            if (wrongWayTween2 != null)
            {
                SimpleTweener.RemoveTween(wrongWayTween2);
            }

            wrongWayText.color = wrongWayPrevColor;
        }

        wrongWayActive = true;

        // Tweens from the current position to home + 202 over 0.5 s, and if the panel is already
        // there it does not move.
        wrongWayTween = SimpleTweener.AddTween<Vector2>(

            () => { return wrongWayRect.anchoredPosition; },
            x => { wrongWayRect.anchoredPosition = x; },

            new Vector2(wrongWayPanelLoc.x + 202, wrongWayPanelLoc.y), 0.5f)
            .Ease(Easing.EaseIn)

            .OnCompleted(() =>
            {
                // StartCoroutine needs an active object, and the timer starts only once the slide
                // has finished.
                if (gameObject.activeInHierarchy)
                {
                    wrongWayTimer.StartTimer();
                    StartCoroutine(UpdateWrongWayTimer());
                }
            });
    }

    private IEnumerator UpdateWrongWayTimer()
    {
        while (wrongWayActive)
        {
            // F1 gives one decimal, so 3.46 is shown as "3.5".
            wrongWayText.text = string.Format("{0:F1}", wrongWayTimer.TotalTime);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public float GetWrongWayDuration()
    {
        // Stop, read, then reset, so the value returned is the final total.
        wrongWayTimer.FinishTimer();
        float wrongWayDuration = wrongWayTimer.TotalTime;
        wrongWayTimer.ResetTotalTime();

        // Clearing the flag ends the display loop at its next check, so it cannot overwrite the
        // green final time.
        wrongWayActive = false;

        wrongWayText.text = string.Format("{0:F1}", wrongWayDuration);
        wrongWayText.color = Color.green;

        // This first 1 s stage keeps the panel at the shown position while the final time is
        // visible, moving it there if it is not already.
        wrongWayTween = SimpleTweener.AddTween<Vector2>(

            () => { return wrongWayRect.anchoredPosition; },
            x => { wrongWayRect.anchoredPosition = x; },

            new Vector2(wrongWayPanelLoc.x + 202, wrongWayPanelLoc.y), 1f)

            .OnCompleted(() =>
            {
                if (gameObject.activeInHierarchy)
                {
                    // The second stage slides the panel home over 1 s and is stored so
                    // ActivateWrongWayPanel can cancel it.
                    wrongWayTween2 = SimpleTweener.AddTween<Vector2>(

                    () => { return wrongWayRect.anchoredPosition; },
                    x => { wrongWayRect.anchoredPosition = x; },

                    new Vector2(wrongWayPanelLoc.x, wrongWayPanelLoc.y), 1f)
                    .Ease(Easing.EaseOut)

                    .OnCompleted(() =>
                    {
                        if (gameObject.activeInHierarchy)
                        {
                            // The colour is restored only after the panel is back home.
                            wrongWayText.color = wrongWayPrevColor;
                        }
                    });
                }
            });

        return wrongWayDuration;
    }
}
