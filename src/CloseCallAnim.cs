/*
 * Plays a rise-and-fade animation on a UI image and its child text, then calls Recycle on this
 * component. Awake caches the RectTransform, Image and first child Text. OnEnable puts both alphas
 * back to 1 so a reused instance starts visible. StartCloseCallEffect starts three independent
 * tweens at once: the position moves up, the image fades out, and the text fades out, and the text
 * fade's completion ends the effect.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleTween;

public class CloseCallAnim : MonoBehaviour
{

    Text activeText;

    RectTransform activeRectTransform;
    Image currentImage;

    Color tempColor;

    Vector2 tempVector;

    public Text ActiveText { get => activeText; set => activeText = value; }
    public RectTransform ActiveRectTransform { get => activeRectTransform; set => activeRectTransform = value; }

    void Awake()
    {
        activeRectTransform = GetComponent<RectTransform>();
        currentImage = GetComponent<Image>();
        activeText = GetComponentInChildren<Text>();
    }
    void OnEnable()
    {
        // The fade in StartCloseCallEffect leaves both alphas at 0, so they are reset here on each
        // enable; RGB is kept as is.
        tempColor = currentImage.color;
        tempColor.a = 1;
        currentImage.color = tempColor;

        tempColor = activeText.color;
        tempColor.a = 1;
        activeText.color = tempColor;

    }




    public void StartCloseCallEffect()
    {
        // 上に上がる
        // 消える

        tempVector = activeRectTransform.anchoredPosition;
        // The target is 120 anchored units above wherever the element is at call time, reached
        // over 1 s with ease-out.
        tempVector.y += 120;

        SimpleTween.SimpleTweener.AddTween(
            getter: () => activeRectTransform.anchoredPosition,
            setter: (x) =>
            {
                activeRectTransform.anchoredPosition = x;
            },
            target: tempVector,
            duration: 1f).Ease(Easing.EaseOut);

        tempColor = currentImage.color;
        tempColor.a = 0;

        SimpleTween.SimpleTweener.AddTween(
            getter: () => currentImage.color,
            setter: (x) =>
            {
                currentImage.color = x;
            },
            target: tempColor,
            duration: 1.2f).Ease(Easing.EaseIn);

        // tempColor can be reused here because Color is a struct, so the image tween already
        // received its own copy as target.
        tempColor = activeText.color;
        tempColor.a = 0;

        SimpleTween.SimpleTweener.AddTween(
            getter: () => activeText.color,
            setter: (x) =>
            {
                activeText.color = x;
            },
            target: tempColor,
            duration: 1.2f).Ease(Easing.EaseIn).OnCompleted(() =>
            {
                // Recycle hangs off the text fade, which is tied with the image fade as the
                // longest tween (1.2 s), so the move has already ended.
                this.Recycle();
            });
    }

}
