/*
 * A display-only version of the menu bars. It redraws each row's full and potential bars from the
 * saved levels of the selected car, with no buying or prices. Start draws once, and OnEnable
 * redraws on each later enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizationForMenuVisuals : Customization {
	/// <summary>
	/// This is false on the first OnEnable, which Unity runs before Start, so Start alone does the
	/// first draw.
	/// </summary>
	private bool flag = false;

	private int[,] customizationMaxValues = new int[12, 4] { 
		{ 4, 4, 4, 5 }, //Car0: Body, Wheel, Rim Color, Caliper Color
		{ 5, 5, 4, 5 }, //Car1
		{ 4, 3, 4, 5 }, //Car2
		{ 3, 4, 4, 5 }, //Car3
		{ 5, 4, 4, 5 }, //Car4
		{ 3, 4, 3, 5 },	//Car5
		{ 4, 5, 4, 5 }, //Car6
		{ 5, 5, 4, 5 }, //Car7
		{ 5, 4, 5, 5 },	//Car8
		{ 4, 4, 5, 5 },	//Car9
		{ 4, 4, 5, 5 },	//Car10
		{ 3, 2, 3, 5 }	//Car11
	};
	private CustomizationType[] customizationTypes;

	void Awake () {
		customizationTypes = GetComponentsInChildren<CustomizationType> ();
	}

	void OnEnable () {
		if (flag) {
			InitializeCustomization (GameManager.GetCarIndex ());
		}
		flag = true;
	}

	void Start () {
		InitializeCustomization (GameManager.GetCarIndex ());
	}

	public override void InitializeCustomization (int curVehicleIndex) {
		base.InitializeCustomization (curVehicleIndex);

		SetVisuals ();
	}

	private void SetVisuals () {
		BarClass[] customizationBars;
		foreach (CustomizationType customType in customizationTypes) {
			// Without the includeInactive argument, bars on inactive objects are not collected,
			// and the level positions count only active bars.
			customizationBars = customType.transform.Find ("Bar").GetComponentsInChildren<BarClass> ();
			for (int j = 0; j < customizationBars.Length; j++) {
				if (j <= custLevels [customType.custID]) {
					customizationBars [j].Full.enabled = true;
					customizationBars [j].Potential.enabled = false;
				} else if (j <= customizationMaxValues [curVehicleIndex, customType.custID]) {
					customizationBars [j].Potential.enabled = true;
					customizationBars [j].Full.enabled = false;
				} else {
					customizationBars [j].Full.enabled = false;
					customizationBars [j].Potential.enabled = false;
				}
			}
		}
	}
}
