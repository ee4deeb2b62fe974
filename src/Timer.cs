/*
 * Adds up scaled frame time while running, but only when its owner calls Update each frame.
 * StartTimer zeroes the total, and FinishTimer freezes the total without clearing it.
 */
using UnityEngine;

public class Timer
{
    private float totalTime;
    private bool stop = true;

    public void StartTimer()
    {
        stop = false;
        totalTime = 0;
        // This call adds the current frame's delta at once, so the total starts at one frame's
        // time rather than zero.
        Update();
    }

    public void Update()
    {
        if (stop)
        {
            return;
        }

        // At a multiplier of 2, one real second adds two seconds.
        totalTime += Time.deltaTime * GameManager.Player.SpeedMultiplier;
    }
    
    public void FinishTimer()
    {
        stop = true;
    }

    public void ResetTotalTime()
    {
        totalTime = 0;
    }
    public float TotalTime
    {
        get{ return totalTime; }
        set{ totalTime = value; }
    }
}
