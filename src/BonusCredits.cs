/*
 * Powerup that reports completion to PowerupManager immediately when applied; cancelling does
 * nothing.
 */
using UnityEngine;

public class BonusCredits : Powerup
{
    [Tooltip("The amount of credits to award")]
    public int bonusAmount = 500;

    public override void ApplyPowerup()
    {
        PowerupManager.OnPowerupCompleted(this);
    }

    public override void Cancel()
    {
    }
}
