/*
 * A serializable pair of a color choice and its price.
 */
using UnityEngine;

[System.Serializable]
public class VehicleColor {
	public Color32 color;
	public int price;

	public VehicleColor (Color32 color, int price) {
		this.color = color;
		this.price = price;
	}
}
