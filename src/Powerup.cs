/*
 * Abstract base for collectable powerups: subclasses implement applying and cancelling, plus
 * display text.
 */
using UnityEngine;

// Base class for powerups
public abstract class Powerup : MonoBehaviour
{
    [Tooltip("A message to display when the powerup is collected")]
    public string infoText;

    public abstract void ApplyPowerup();

    public abstract void Cancel();
}
