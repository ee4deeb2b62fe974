using UnityEngine;

public class CloseCallCollision : MonoBehaviour
{
    /// <summary>
    /// Allows one close call per enable. OnEnable resets it when the car is reused.
    /// </summary>
    bool closeCallDetected;
    bool closeCallSide; // If player is a car coming from right hand side, this value set as false, else true.

    void OnEnable()
    {
        closeCallDetected = false;
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Counts only above a speed of 20.
        if (collider.tag.Contains("PlayerCollider") && !closeCallDetected && GameManager.Player.SpeedWithoutEffects > 20)
        {
            closeCallDetected = true;
            SoundManager.PlaySfx(SoundManager.wooshAudio);
            closeCallSide = false;
            // True when this collider's centre is right of, or level with, the player's.
            if (GetComponent<Collider>().bounds.center.x >= collider.bounds.center.x)
                closeCallSide = true;
            if (GameManager.instance.OnCloseCall != null)
            {
                GameManager.instance.OnCloseCall(closeCallSide);
            }
        }
    }
}
