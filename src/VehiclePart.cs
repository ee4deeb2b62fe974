/*
 * Stores a sprite and an integer coin price for one vehicle part, set in public fields or through
 * the two-argument constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class VehiclePart : MonoBehaviour
{
    public Sprite vehiclePartSprite;
    public int vehiclePartPrice;

    public VehiclePart(Sprite vehiclePartSprite, int vehiclePartPrice)
    {
        this.vehiclePartSprite = vehiclePartSprite;
        this.vehiclePartPrice = vehiclePartPrice;
    }
}
