/*
 * Rebuilds the daily-bonus strip each time it is enabled and decides whether today's card, always
 * slot 2, can be claimed. CheckBonusSuitability compares the saved claim time with now, and sets
 * prevTime. It runs before the cards are laid out, because after a 48-hour gap it resets the saved
 * streak to 0. CreateButtons gives slots 0 and 1 the two previous days, and slot 2 onward today
 * and the following days. If the bonus is not yet due, StartTimer counts down in Update. A
 * coroutine writes the remaining time into slot 2's text every 0.2 seconds. When the count passes
 * zero, slot 2 is enabled again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class DailyBonusManager : MonoBehaviour
{
    /// <summary>
    /// One claim is allowed every 1440 minutes, which is 24 hours.
    /// </summary>
    private int earnInMinutes = 1440;
    private DateTime prevTime;

    private float timeLeft = 300f; // 5 minutes
    private float hours = 0;
    private float minutes = 0;
    private float seconds = 0;
    private bool stop = true;

    private List<DailyBonus> dailyBonusses;
    private Text timerText;

    private void OnEnable()
    {
        InitializeBonusses();
    }

    public void InitializeBonusses()
    {
        dailyBonusses = new List<DailyBonus>(transform.Find("ScrollRect/ContentPanel/OldBonusses").GetComponentsInChildren<DailyBonus>(true));
        dailyBonusses.AddRange(transform.Find("ScrollRect/ContentPanel/NewBonusses").GetComponentsInChildren<DailyBonus>(true));
        // The countdown label lives on slot 2, so both lists together must hold at least three
        // cards.
        timerText = dailyBonusses[2].transform.Find("RemainingTime").GetComponent<Text>();

        // The check runs first, since after 48 hours it resets the streak that the cards are built from.
        bool available = CheckBonusSuitability();
        CreateButtons(SaveManager.GetBonusIndex(), dailyBonusses.Count);
        ActivateAvailableBonus(available);
    }

    private void CreateButtons(int index, int dailyBonusCount)
    {
        //set up all bonusses with their own reward and text


        for (int i = 0; i < dailyBonusCount; i++)
        {
            // The saved index counts claimed days. With index 3, slot 0 gets day 1, slot 1 day 2,
            // and slot 2 day 3, shown as "Day 4".
            dailyBonusses[i].SetBonusDetails(index + i - 2);
        }

        // History cards appear only for days that exist. With index 1, slot 0 would be day -1, so
        // it is hidden and only slot 1 shows a check mark.
        if (index > 1)
        {
            dailyBonusses[0].SetAsCompleted(true);
            dailyBonusses[1].SetAsCompleted(true);
        }
        else if(index > 0)
        {
            dailyBonusses[0].SetAsCompleted(false);
            dailyBonusses[1].SetAsCompleted(true);
        }
        else
        {
            dailyBonusses[0].SetAsCompleted(false);
            dailyBonusses[1].SetAsCompleted(false);
        }
    }

    private void ActivateAvailableBonus(bool condition)
    {
        if (condition)
        {
            dailyBonusses[2].GetComponent<Button>().interactable = true;
            
            dailyBonusses[2].SetOpacity(1);
            dailyBonusses[2].transform.Find("RemainingTime").gameObject.SetActive(false);
        }
        else
        {
            dailyBonusses[2].GetComponent<Button>().interactable = false;
            dailyBonusses[2].SetOpacity(0.5f);
            timerText.gameObject.SetActive(true);

            // The seconds left are a full day minus the time since the last claim. A claim 20
            // hours ago leaves 86400 - 72000 = 14400 seconds, which is 4 hours.
            StartTimer((float)(earnInMinutes*60 - (DateTime.Now - prevTime).TotalSeconds));
        }

    }

    /// <summary>
    /// An elapsed time between 24 and 48 hours keeps the streak going. A clock earlier than the
    /// saved time gives a negative gap and returns false.
    /// </summary>
    private bool CheckBonusSuitability()
    {
        DateTime curTime = DateTime.Now;
        prevTime = DateTime.FromBinary(SaveManager.GetDateTime());

        if ((curTime - prevTime).TotalMinutes >= earnInMinutes)
        {
            if ((curTime - prevTime).TotalMinutes <= earnInMinutes*2)
            {
                return true;
            }
        }

        if ((curTime - prevTime).TotalMinutes > earnInMinutes*2)
        {
            // After more than 48 hours, the streak restarts at 0. The claim time is back-dated by
            // exactly one day, so the bonus is immediately due.
            curTime = DateTime.Now - new TimeSpan(0, earnInMinutes, 0);
            SaveManager.SetDateTime(curTime.ToBinary());
            SaveManager.SetBonusIndex(0);
            return true;
        }

        return false;
    }

    public void StartTimer(float from)
    {
        stop = false;
        timeLeft = from;
        // Update runs once by hand so hours, minutes and seconds hold values before the coroutine
        // first writes the label.
        this.Update();
        StartCoroutine(UpdateCoroutine());
    }

    private void Update()
    {
        if (stop)
        {
            return;
        }

        timeLeft -= Time.deltaTime;

        hours = Mathf.Floor(timeLeft / 3600);
        minutes = Mathf.Floor((timeLeft % 3600) / 60);
        seconds = (timeLeft % 60);
        // All three fields turn negative as soon as timeLeft drops below zero. At -0.5,
        // Floor(-0.5/3600) is -1, Floor(-0.5/60) is -1, and the seconds are -0.5.
        if (hours < 0 && minutes < 0 && seconds < 0)
        {
            stop = true;
            timerText.gameObject.SetActive(false);
            ActivateAvailableBonus(true);
        }
    }

    private IEnumerator UpdateCoroutine()
    {
        while (!stop)
        {
            // With 3725.4 seconds left, the label reads 01:02:05.
            timerText.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, Mathf.Floor(seconds));
            yield return new WaitForSeconds(0.2f);
        }
    }
}
