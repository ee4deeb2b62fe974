// Stand-in for Unity's Standard Assets (not a rebuild): camera image effects as data; nothing is
// rendered.
namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : UnityEngine.MonoBehaviour
    {
        public float effectAmount;
    }

    public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour { }
}
