using SimpleTween;
using UnityEngine;

/// <summary>
/// A screen of the menu system: Show turns it on and fades its CanvasGroup in, Hide fades it out
/// and turns it off; each calls the callback when the fade is done.
/// </summary>
public class MenuScreen : MonoBehaviour
{
    public enum TransitionDirection { None, Forward, Back }

    private CanvasGroup canvasGroup;
    private Tween fadeTween;

    protected virtual void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
    }

    public virtual void Show(float fade, TransitionDirection direction, Callback callback)
    {
        gameObject.SetActive(true);
        Fade(1f, fade, callback);
    }

    public void Hide(float fade, TransitionDirection direction, Callback callback)
    {
        Fade(0f, fade, () =>
        {
            gameObject.SetActive(false);
            if (callback != null)
                callback();
        });
    }

    private void Fade(float alpha, float duration, Callback callback)
    {
        // A new fade replaces a running one, so a screen hidden and shown again at once stays on.
        SimpleTweener.RemoveTween(fadeTween);
        fadeTween = SimpleTweener.AddTween(() => canvasGroup.alpha, x => canvasGroup.alpha = x, alpha, duration).OnCompleted(() =>
        {
            fadeTween = null;
            if (callback != null)
                callback();
        });
    }
}
