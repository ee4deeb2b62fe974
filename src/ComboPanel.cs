/*
 * Drives the HUD panel that shows the close-call combo count. Start registers the panel with the
 * HUD and hides it. ShowComboPanel displays the count with a scale kick. StartComboPanel displays
 * the count without animation. CloseComboPanel stops the tween and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleTween;

public class ComboPanel : MonoBehaviour
{

    Tween comboTween;
    Tween comboTween2;

    GameObject comboPanel;
    Text comboText;
    RectTransform comboRect;

    Vector2 comboStartScale;

    void Awake()
    {
        comboText = transform.Find("ComboText").GetComponent<Text>();
        comboPanel = this.transform.gameObject;
        comboRect = comboPanel.GetComponent<RectTransform>();
        comboStartScale = comboRect.localScale;
    }

    void Start()
    {
        // Start runs after every Awake, so the HUD gets the panel only after its references are
        // cached.
        GameManager.MenuManager.HUD.ComboPanel = this;
        comboPanel.SetActive(false);
    }

    public void ShowComboPanel(int closeCallCombo)
    {
        comboPanel.SetActive(true);
        comboText.text = string.Format("{00:D}", closeCallCombo);

        // Resets the scale before starting the tween, so the target is always 1.2 times the
        // starting scale. For example, (1,1) goes to (1.2,1.2). Repeated calls therefore never
        // compound the growth.
        comboRect.localScale = comboStartScale;
        // Removes any tween still running, so two tweens never fight over the same scale.
        SimpleTweener.RemoveTween(comboTween);
        comboTween = SimpleTweener.AddTween<Vector3>(() => comboRect.localScale, x => comboRect.localScale = x, 1.2f * comboRect.localScale, 0.8f).Ease(Easing.EaseKick);
    }

    public void CloseComboPanel()
    {
        SimpleTweener.RemoveTween(comboTween);

        if (gameObject.activeInHierarchy)
        {
            comboPanel.SetActive(false);
        }
    }

    public void StartComboPanel(int closeCallCombo)
    {
        comboPanel.SetActive(true);
        comboText.text = string.Format("{00:D}", closeCallCombo);
    }
}
