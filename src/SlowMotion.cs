/*
 * Slow-motion powerup: it cancels any other active powerup and registers itself as active. Over
 * 0.5 s it tweens the player's SpeedMultiplier to 0.5 and a grayscale camera effect to full, holds
 * both for 5 s, then eases them back over 2.5 s. Each first-stage completion callback starts the
 * next stage and stores it in the same field, so Cancel removes whichever stage is running. When
 * the speed chain finishes, it stops the sound and reports completion to PowerupManager.
 */
using SimpleTween;
using UnityEngine;

public class SlowMotion : Powerup
{
    // SimpleTween tween variable
    Tween tweenSpeedMultiplier;
    Tween tweenGrayScale;
    
    // reference to the grayscale effect on the active camera
    UnityStandardAssets.ImageEffects.Grayscale grayScaleEffect;

    float speedFactor = 0.5f;
    // Duration of the effect
    float duration = 5.0f;
    // Fade in/out time for the effect
    float fadeInTime = 0.5f;
    float fadeOutTime = 2.5f;

    public override void ApplyPowerup()
    {
        // The second argument is the whole effect time, 0.5 + 5 + 2.5 = 8 seconds; Cancel sends
        // the same value with 1 instead of 0.
        GameManager.instance.OnPowerUpClicked(0, duration + fadeInTime + fadeOutTime);

        SoundManager.PlayBonusSfx(SoundManager.slowMotionSound);

        // make sure any other active powerup is canceled
        PowerupManager.CancelAllPowerups();

        PowerupManager.ActivePowerup = this;

        // The grayscale component must exist on the vehicle camera that is currently active.
        grayScaleEffect = GameManager.Player.VehicleCameraController.ActiveCamera.GetComponent<UnityStandardAssets.ImageEffects.Grayscale>();

        grayScaleEffect.enabled = true;

        tweenGrayScale = SimpleTweener.AddTween(() => grayScaleEffect.effectAmount, x => grayScaleEffect.effectAmount = x, 1.0f, fadeInTime).Ease(Easing.EaseLinear).OnCompleted(()=> 
        {
            tweenGrayScale = SimpleTweener.AddTween(() => grayScaleEffect.effectAmount, x => grayScaleEffect.effectAmount = x, 0.0f, fadeOutTime).Ease(Easing.EaseLinear).Delay(duration).OnCompleted(()=> {
                grayScaleEffect.enabled = false;
            });
        });

        PlayerControl player = GameManager.Player;
        tweenSpeedMultiplier = SimpleTweener.AddTween(() => player.SpeedMultiplier, x => player.SpeedMultiplier = x, speedFactor, fadeInTime).Ease(Easing.EaseLinear).OnCompleted(()=> 
        {
            tweenSpeedMultiplier = SimpleTweener.AddTween(() => player.SpeedMultiplier, x => player.SpeedMultiplier = x, 1.0f, fadeOutTime).Ease(Easing.EaseLinear).Delay(duration).OnCompleted(()=> 
            {
                SoundManager.StopBonusSfx();

                // remove our powerup from the player
                PowerupManager.OnPowerupCompleted(this);
            });
        }) ;
    }

    public override void Cancel()
    {
        // if tween is not finished yet, then cancel this
        if (tweenSpeedMultiplier != null)
        {
            GameManager.instance.OnPowerUpClicked(1, duration + fadeInTime + fadeOutTime);
            
            // The speed multiplier is reset by hand below, because removing the tween leaves it at
            // whatever value the fade had reached.
            SimpleTweener.RemoveTween(tweenSpeedMultiplier);

            if (tweenGrayScale != null)
            {
                grayScaleEffect.enabled = false;
                grayScaleEffect.effectAmount = 0.0f;

                SimpleTweener.RemoveTween(tweenGrayScale);
            }

            SoundManager.StopBonusSfx();

            // return time to normal automatically on cancel
            GameManager.Player.SpeedMultiplier = 1.0f;

            tweenSpeedMultiplier = null;
            tweenGrayScale = null;
        }
    }
}
