using UnityEngine;

public class SlowMotionCollector : Powerup
{
    public override void ApplyPowerup()
    {
        SoundManager.PlaySfx(SoundManager.bonusSound);

        // Cancel destroys this object, so nothing should follow this call.
        Cancel();
    }

    public override void Cancel()
    {
        // don't care about the consequences -- we just want to remove ourselves
        Destroy(gameObject);
    }
}
