/*
 * Base for the customization components: keeps a vehicle index and loads that vehicle's four saved
 * upgrade levels into custLevels.
 */
using UnityEngine;
using UnityEngine.UI;

public class Customization : MonoBehaviour {
	protected int curVehicleIndex;
	protected int[] custLevels = null;

	public virtual void InitializeCustomization (int curVehicleIndex) {
		this.curVehicleIndex = curVehicleIndex;
		custLevels = new int[4];
		for (int i = 0; i < custLevels.Length; i++) {
			// For vehicle index 3 the key is "Vehicle03"; D2 pads the index to two digits.
			custLevels [i] = SaveManager.GetCustomizationItem (string.Format ("Vehicle{0:D2}", curVehicleIndex), i);
		}
	}
}
