// Stand-in for Unity's Standard Assets (not a rebuild): CrossPlatformInputManager's virtual axes,
// set by the on-screen controls (here the host); an axis never set reads 0.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) ? value : 0;
        }

        public static void SetAxis(string name, float value) { axes[name] = value; }
    }
}
