/*
 * Shows health on a fill image. Awake finds the HealthBarRemaining image, Start registers the
 * panel with the HUD, and OnRabbitHit animates the fill toward the new value.
 */
using SimpleTween;
using UnityEngine;
using UnityEngine.UI;

public class HealthBarPanel : MonoBehaviour
{
    Image healthBarPercentage;

    Tween healthBarTween;

    void Awake()
    {
        healthBarPercentage = transform.Find("HealthBarRemaining").GetComponent<Image>();
    }

	// Use this for initialization
	void Start ()
    {
        GameManager.MenuManager.HUD.HealthBarPanel = this;
	}

    public void OnRabbitHit(int health, float duration)
    {
        // The running tween is dropped first so that two tweens never drive fillAmount at the same
        // time.
        if (healthBarTween != null)
        {
            SimpleTweener.RemoveTween(healthBarTween);
        }

        // The fill moves linearly from its current value to health/100 over duration, so health 40
        // ends at 0.4.
        healthBarTween = SimpleTweener.AddTween(() => healthBarPercentage.fillAmount,
                                       x => { healthBarPercentage.fillAmount = x; },
                                       health / 100f,
                                       duration).Ease(Easing.EaseLinear);
    }
}
