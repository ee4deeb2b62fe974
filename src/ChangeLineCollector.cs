/*
 * A powerup whose apply step simply cancels it, which recycles its own GameObject.
 */
using UnityEngine;

public class ChangeLineCollector : Powerup
{

    public override void ApplyPowerup()
    {
        Cancel();
    }

    public override void Cancel()
    {
        gameObject.Recycle();
    }
}
