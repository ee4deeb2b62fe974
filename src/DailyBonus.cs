/*
 * Shows one day's card in the daily-bonus strip and pays out its coins when claimed. The manager
 * calls SetBonusDetails to give the card a day number and reward. When the player claims it,
 * ClaimBonus saves the claim time, advances the saved streak and adds the coins. It then has the
 * manager rebuild every card.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DailyBonus : MonoBehaviour
{
    private int dayId;
    private int dayReward = 2000;

    public void SetBonusDetails(int dayId)
    {
        this.dayId = dayId;
        // The reward doubles each day up to a cap. Day 0 gives 2000, day 2 gives 8000, and day 4
        // gives 32000. Day 5 and later stay at 32000. Negative ids, given to the two history slots
        // early in a streak, come out as 0: Pow(2,-1) is 0.5, which the int cast truncates to 0.
        dayReward = dayId >= 5? 32000 : ((int)Mathf.Pow(2, dayId)) * 2000;

        SetVisuals();
    }

    private void SetVisuals()
    {
        // The player sees one-based numbers, so id 0 shows as "Day 1".
        transform.Find("DayNumber").GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get("Day") + " " + (dayId+1);
        transform.Find("ImageAndCoinText/TextAndCoinIcon/CoinValueText").GetComponent<Text>().text = dayReward.ToString();
    }

    public void SetAsCompleted(bool condition)
    {
        gameObject.SetActive(condition);
        transform.Find("CheckImage").gameObject.SetActive(condition);
    }

    public void ClaimBonus()
    {
        // The claim time must be saved before the rebuild on the last line. The manager measures
        // the 24-hour wait from this stored value.
        SaveManager.SetDateTime(DateTime.Now.ToBinary());
        SaveManager.SetBonusIndex(dayId + 1);
        SaveManager.AddCoins(dayReward);
        GarnorexNotifications.PushNotification("Your Daily Bonus is Ready",30f);
        if (GarnorexAnalytics.Instance.LogEarnVirtualCurrency != null)
        {
            GarnorexAnalytics.Instance.LogEarnVirtualCurrency("Daily Bonus", string.Format("Day{0:D2}", dayId), "Coins", dayReward);
        }
        
        GetComponent<Button>().interactable = false;
        SetOpacity(0.5f);
        // Walks four parents up to the manager and rebuilds all cards from the new saved index.
        // The claimed day moves into a completed slot, and slot 2 starts its countdown.
        transform.parent.parent.parent.parent.GetComponent<DailyBonusManager>().InitializeBonusses();
    }

    public void ActivateDeactivateTimeText(bool condition)
    {
        transform.Find("RemainingTime").gameObject.SetActive(condition);
    }

    public void SetOpacity(float value)
    {
        Color colorTemp = GetComponentInChildren<Image>().color;
        colorTemp.a = value;
        GetComponentInChildren<Image>().color = colorTemp;
    }
}
