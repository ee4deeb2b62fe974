/*
 * Serializable containers for named configuration values, one class per value type: float,
 * integer, bool and string. Each unit pairs a UnitName label with a UnitValue, and GetValue
 * returns that field unchanged. A new GarnorexData fills all four lists with default entries, so
 * every list starts non-null and populated. The Serializable attribute lets Unity serialize the
 * public fields of these classes.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GarnorexData {
	public List<DataUnitFloat> FloatValues;
	public List<DataUnitInteger> IntegerValues;
	public List<DataUnitBool> BoolValues;
	public List<DataUnitString> StringValues;

	/// <summary>
	/// Seeds the defaults: four float, five integer, four bool and one string entry. Nothing here
	/// enforces unique UnitName values, so adding an entry whose name is already used leaves both
	/// entries in the list.
	/// </summary>
	public GarnorexData() {
		FloatValues = new List<DataUnitFloat>() {
			new DataUnitFloat() { UnitName = "In App Product 1", UnitValue = 100000f},
			new DataUnitFloat() { UnitName = "In App Product 2", UnitValue = 250000f},
			new DataUnitFloat() { UnitName = "In App Product 3", UnitValue = 500000f},
			new DataUnitFloat() { UnitName = "In App Product 4", UnitValue = 1000000f}
		};

		IntegerValues = new List<DataUnitInteger>() {
			new DataUnitInteger() { UnitName = "JSON Version Number", UnitValue = 1},
			new DataUnitInteger() { UnitName = "Button Color ID", UnitValue = 0},
			new DataUnitInteger() { UnitName = "Normal Interstitial Percentage", UnitValue = 92},
			new DataUnitInteger() { UnitName = "Time Attack Interstitial Percentage", UnitValue = 70},
			new DataUnitInteger() { UnitName = "House Ads Interstitial Percentage", UnitValue = 0}
		};

		BoolValues = new List<DataUnitBool>() {
			new DataUnitBool() { UnitName = "Need for Save JSON", UnitValue = false },
			new DataUnitBool() { UnitName = "Banner Enable/Disable", UnitValue = true },
			new DataUnitBool() { UnitName = "InApp Segment Campaign On/Off", UnitValue = false },
			new DataUnitBool() { UnitName = "Remove Ads On/Off", UnitValue = true },

		};

		StringValues = new List<DataUnitString>() {
			new DataUnitString() { UnitName = "Discount Campaign Message", UnitValue = "Campaign Message"}
		};
	}
}

[System.Serializable]
public class DataUnitInteger {
	/// <summary>
	/// Free-text label shown as-is; the value's meaning comes only from this string.
	/// </summary>
	public string UnitName;
	public int UnitValue;

	public DataUnitInteger() {

	}

	public int GetValue() {
		return UnitValue;
	}
}

[System.Serializable]
public class DataUnitFloat {
	public string UnitName;
	public float UnitValue;

	public DataUnitFloat() {

	}

	public float GetValue() {
		return UnitValue;
	}
}

[System.Serializable]
public class DataUnitString {
	public string UnitName;
	public string UnitValue;

	public DataUnitString() {

	}

	public string GetValue() {
		return UnitValue;
	}
}

[System.Serializable]
public class DataUnitBool {
	public string UnitName;
	public bool UnitValue;

	public DataUnitBool() {

	}

	public bool GetValue() {
		return UnitValue;
	}
}
