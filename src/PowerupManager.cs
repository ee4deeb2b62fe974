/*
 * Applies collected powerups, first adding a BonusCredits bonusAmount to the saved coins, and
 * clears the shared ActivePowerup slot when its powerup completes or is cancelled.
 */
using UnityEngine;

public static class PowerupManager
{
    // The running timed powerup (slow motion, nitro); null when none.
    public static Powerup ActivePowerup;

    public static void OnPowerupCollected(Powerup powerup)
    {
        BonusCredits credits = powerup as BonusCredits;
        if (credits != null)
            SaveManager.AddCoinsWithoutAnimation(credits.bonusAmount);
        powerup.ApplyPowerup();
    }

    public static void OnPowerupCompleted(Powerup powerup)
    {
        if (ActivePowerup == powerup)
            ActivePowerup = null;
    }

    public static void CancelAllPowerups()
    {
        // Clears the slot before Cancel, so ActivePowerup already reads null meanwhile.
        Powerup active = ActivePowerup;
        ActivePowerup = null;
        if (active != null)
            active.Cancel();
    }
}
