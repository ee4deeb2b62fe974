using UnityEngine;

public class WheelAudioDataNew
{
    public float lastDownforce;
    /// <summary>
    /// Holds the time value for the last curb hit; this class only stores it.
    /// </summary>
    public float lastWheelBumpTime; // time since last curb has been hit

}
