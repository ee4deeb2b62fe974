/*
 * Shows the distance to the thief on a HUD panel and runs a five-second countdown.
 * ChangeDistanceValue writes the raw value and slides the rabbit and police icons in opposite
 * directions from a shared point. UpdateRemainingTime is a coroutine that shows the timer, drains
 * a fill bar over 5 s, and updates the number each second. At the end it hides the timer and calls
 * CallAnotherRabbit(0) and OnMiss. Start registers the panel on the HUD.
 */
using System.Collections;
using SimpleTween;
using UnityEngine;
using UnityEngine.UI;

public class DistanceWithThiefPanel : MonoBehaviour
{
    Image rabbitOutProgress;
    Text remainingTimeText;
    Text distanceText;
    GameObject rabbitOutTimer;

    IEnumerator instanceIEnum;

    //地図の方で表示する
    RectTransform rabbitIcon;
    RectTransform policeIcon;
    Vector3 initialIconPosition;
    Vector3 tempIconPosition;

    public void ChangeDistanceValue(float zValue)
    {
        distanceText.text = zValue.ToString();

        float moveDistance;

        // Positive and negative values scale differently. For example, 10 gives moveDistance 4,
        // putting the rabbit at +4 and the police at -4. A value of -10 gives -6, so the icons
        // swap sides, six units out.
        if (zValue > 0)
        {
            moveDistance = zValue * 0.4f;
        }
        else
        {
            moveDistance = zValue * 0.6f;
        }
        tempIconPosition = initialIconPosition;
        tempIconPosition.x += moveDistance;
        rabbitIcon.localPosition = tempIconPosition;

        tempIconPosition = initialIconPosition;
        tempIconPosition.x -= moveDistance;
        policeIcon.localPosition = tempIconPosition;
    }

    void Awake()
    {
        rabbitOutTimer = transform.Find("RabbitOutTimer").gameObject;
        rabbitOutProgress = rabbitOutTimer.transform.Find("RabbitOutRemaining").GetComponent<Image>();
        remainingTimeText = rabbitOutTimer.transform.Find("RemainingTimeText").GetComponent<Text>();

        distanceText = transform.Find("RemainingDistanceText").GetComponent<Text>();

        rabbitIcon = transform.Find("CarIconGroup/RabbitCarIcon").GetComponent<RectTransform>();
        policeIcon = transform.Find("CarIconGroup/PoliceCarIcon").GetComponent<RectTransform>();
        // Both icons are placed relative to the police icon's starting position, not each from its
        // own.
        initialIconPosition = policeIcon.localPosition;

        remainingTimeText.text = "5";
    }

    public IEnumerator UpdateRemainingTime()
    {
        rabbitOutTimer.SetActive(true);

        SimpleTween.SimpleTweener.AddTween(
        getter: () => rabbitOutProgress.fillAmount,
        setter: (x) =>
        {
            rabbitOutProgress.fillAmount = x;
        },
        target: 0f,
        duration: 5).Ease(Easing.EaseLinear).OnCompleted(() =>
        {
            // Refills the bar so the next run drains from full.
            rabbitOutProgress.fillAmount = 1f;
        });


        for (int i = 0; i < 4; i++)
        {
            yield return new WaitForSeconds(1f);
            // The number is derived from the fill, not the loop index. For example, a fill of 0.7
            // gives (int)3.5 + 1 = 4.
            remainingTimeText.text = ((int)(rabbitOutProgress.fillAmount * 5) + 1).ToString();
        }

        // The ending runs after 4 × 1 s + 0.9 s = 4.9 s, before the 5 s tween completes and
        // refills the bar.
        yield return new WaitForSeconds(0.9f);
        rabbitOutTimer.SetActive(false);
        remainingTimeText.text = "5";
        GameManager.LevelManager.CallAnotherRabbit(0);
        GameManager.MenuManager.HUD.LifeCountPanel.OnMiss();
    }

    void Start()
    {
        GameManager.MenuManager.HUD.DistanceWithThiefPanel = this;
    }
}
