using UnityEngine;

public class PowerupCollectable : MonoBehaviour
{
    // a reference to our child powerup
    Powerup powerup;

    void Start()
    {
        // find our powerup on the child
        powerup = GetComponentInChildren<Powerup>();

        // make sure our powerup is on our "Powerup" layer
        gameObject.layer = LayerMask.NameToLayer("Powerup");
    }

    public void OnCollected()
    {
        // unparent our powerup (so it isn't removed) and tell the [[PowerupManager]] we collected it
        if (powerup != null)
        {
            powerup.transform.parent = null;
            
            PowerupManager.OnPowerupCollected(powerup);
        }
        // Recycled even when no powerup was found, so an empty collectable still disappears.
        gameObject.Recycle();
    }
}
