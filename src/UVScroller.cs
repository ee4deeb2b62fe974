/*
 * Scrolls the renderer's main texture by advancing its UV offset on each axis at the configured
 * speeds, once per frame.
 */
using UnityEngine;

public class UVScroller : MonoBehaviour
{
    [Tooltip("Speed to scroll in the X direction")]
    public float xSpeed = 1f;

    [Tooltip("Speed to scroll in the Y direction")]
    public float ySpeed;

    private float x;
    private float y;

    Material material;

    void Start()
    {
        // Renderer.material returns this object's own material instance, so other objects that
        // share the material do not scroll.
        material = GetComponent<Renderer>().material;
    }

    void Update()
    {
        // Mathf.Repeat wraps into [0,1), so 0.95 + 0.1 becomes 0.05 and the offset stays small.
        x = Mathf.Repeat(x + Time.deltaTime * xSpeed, 1);
        y = Mathf.Repeat(y + Time.deltaTime * ySpeed, 1);
        material.mainTextureOffset = new Vector2(x, y);
    }
}
