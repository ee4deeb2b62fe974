/*
 * Applies a vehicle's saved visual choices to the in-game model: body color, wheel mesh, rim and
 * caliper colors, spoiler mesh and spoiler color. Awake first loads the four upgrade levels and
 * hands them to the VehicleEngine. It then reads the option lists from the "CustomizationFeatures"
 * children, collects body and glass materials from the body renderers, and finds the wheel and
 * spoiler transforms. Start saves the inspector's initial indexes as chosen and unlocked on first
 * run. It then replays every slot through LoadPreviousCustomizationItem, which depends on
 * everything Awake collected.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class CustomizationForGame : Customization {
	/// <summary>
	/// These six visual slots are separate from the four upgrade levels in custLevels. Start uses
	/// them as first-run defaults and then overwrites them from saved data.
	/// </summary>
	[Header ("Initial Indexes")]
	//0: Vehicle Body Color Index
	//1: Vehicle Wheel Index
	//2: Vehicle Rim Color Index
	//3: Vehicle Caliper Color Index
	//4: Vehicle Spoiler Index
	//5: Vehicle Spoiler Color Index
	public int[] customizationItemIndexes = new int[6];

	public int vehiclePrice;
	public bool isLocked = true;

	//Lists
	private List<VehicleColor> vehicleColorList;
	private List<VehiclePart> vehicleWheelOptionList;
	private List<VehiclePart> vehicleSpoilerOptionList;
	private List<VehicleColor> rimColorList;
	private List<VehicleColor> caliperColorList;
	private List<VehicleColor> spoilerColorList;

	//Wheels
	private List<Transform> vehicleCurWheelList = new List<Transform> ();

	//Spoiler
	private Transform vehicleCurSpoiler;

	//Body
	private Transform vehicleBody;
	private List<Material> vehicleBodyMaterialList;
	private List<Material> glassMaterialList;
	/// <summary>
	/// new Material(source) makes an independent copy. DeactivateGlasses copies this blank
	/// material's properties onto every glass material.
	/// </summary>
	private Material emptyGlassMat = null;
	/// <summary>
	/// This is a snapshot of the first glass material as loaded, so ActivateGlasses can restore all
	/// glass to it. It stays null when the body has no glass.
	/// </summary>
	private Material initialGlassMat = null;
	/// <summary>
	/// Set in the inspector; it selects both the saved upgrade levels and the saved visual choices
	/// of this vehicle.
	/// </summary>
	public int carIndex;

	void Awake () {
		// This runs first so that custLevels is filled before SetVehicleEngineCustomizationIndexes
		// passes it to the engine.
		InitializeCustomization (carIndex);
		SetVehicleEngineCustomizationIndexes();
		vehicleColorList = transform.Find ("CustomizationFeatures/ColorList").GetComponent<ColorList> ().colorList;
		vehicleWheelOptionList = transform.Find ("CustomizationFeatures/RimList").GetComponent<VehiclePartList> ().vehiclePartList;
		vehicleSpoilerOptionList = transform.Find ("CustomizationFeatures/SpoilerList").GetComponent<VehiclePartList> ().vehiclePartList;
		rimColorList = transform.Find ("CustomizationFeatures/RimColorList").GetComponent<ColorList> ().colorList;
		caliperColorList = transform.Find ("CustomizationFeatures/CaliperColorList").GetComponent<ColorList> ().colorList;
		spoilerColorList = transform.Find ("CustomizationFeatures/CaliperColorList").GetComponent<ColorList> ().colorList;

		emptyGlassMat = new Material (GameManager.instance.glassEmptyMaterial);

		vehicleBody = transform.Find ("Visuals/Body");
		vehicleBodyMaterialList = new List<Material> ();
		glassMaterialList = new List<Material> ();

		// Materials are matched by name. The renderer's materials accessor returns per-renderer
		// instances whose names end in " (Instance)", hence the exact match below.
		for (int i = 0; i < vehicleBody.childCount; i++) {
			foreach (Material mat in vehicleBody.GetChild (i).GetComponent<Renderer> ().materials) {
				if (mat.name == "VehicleBodyColor (Instance)") {
					vehicleBodyMaterialList.Add (mat);
				} else if (mat.name.Contains ("Glasses")) {
					glassMaterialList.Add (mat);
				}
			}
		}

		// The snapshot is taken before any glass change.
		if (glassMaterialList.Count > 0) {
			initialGlassMat = new Material (glassMaterialList [0]);
		
		}

		vehicleCurSpoiler = transform.Find ("Visuals/Spoiler");
		// The wheel order is FL, FR, RL, RR. It must match the child order of each wheel option,
		// because case 1 pairs option child i with wheel i.
		CreateCurWheelList ();
	}

	void Start () {
		// First-run check on slot 0's unlock key: for carIndex 2 and initial index 1 it is
		// "VehicleVisual02Customization-0--1Unlocked". If the key is missing, each slot's initial
		// index is saved as the current choice with unlock value 1.
		if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey (string.Format ("VehicleVisual{0:D2}", carIndex) + "Customization-" + 0 + "--" + customizationItemIndexes [0] + "Unlocked")) {
			for (int i = 0; i < customizationItemIndexes.Length; i++) {
				SaveManager.SaveCustomizationItem (string.Format ("VehicleVisual{0:D2}", carIndex), i, customizationItemIndexes [i]);
				SaveManager.SaveUnlockValue (string.Format ("VehicleVisual{0:D2}", carIndex) + "Customization-" + i + "--" + customizationItemIndexes [i], 1);
			}
		}
		for (int i = 0; i < customizationItemIndexes.Length; i++) {
			// Index -1 makes each slot load its saved choice.
			LoadPreviousCustomizationItem (i, -1);
		}
	}

	/// <summary>
	/// Properties are copied instead of swapping materials, so the same instances stay on the
	/// renderers and ActivateGlasses can restore them.
	/// </summary>
	public void DeactivateGlasses () {
		if (glassMaterialList.Count > 0) {
			foreach (Material glassMat in glassMaterialList) {
				glassMat.CopyPropertiesFromMaterial (emptyGlassMat);
			}
		}
	}

	/// <summary>
	/// initialGlassMat is set only when the list is non-empty, so this Count check also guards it.
	/// </summary>
	public void ActivateGlasses () {
		if (glassMaterialList.Count > 0) {
			foreach (Material glassMat in glassMaterialList) {
				glassMat.CopyPropertiesFromMaterial (initialGlassMat);
			}
		}
	}

	/// <summary>
	/// This needs a VehicleEngine on the same object. The engine receives the custLevels array
	/// reference itself, not a copy.
	/// </summary>
	private void SetVehicleEngineCustomizationIndexes () {
		var vehicleEngine = this.transform.GetComponent<VehicleEngine>();
		vehicleEngine.RefreshSteeringMult(SaveManager.GetSteeringSetting());
		vehicleEngine.CustomizationIndexes = custLevels;
	}

	private void CreateCurWheelList () {
		vehicleCurWheelList.Add (transform.Find ("Visuals/Caliper FL/Whl HD FL"));
		vehicleCurWheelList.Add (transform.Find ("Visuals/Caliper FR/Whl HD FR"));
		vehicleCurWheelList.Add (transform.Find ("Visuals/Caliper RL/Whl HD RL"));
		vehicleCurWheelList.Add (transform.Find ("Visuals/Caliper RR/Whl HD RR"));	
	}

	/// <summary>
	/// A negative index loads the saved choice and stores it in customizationItemIndexes. A
	/// non-negative index is applied as given and leaves that array unchanged. Slots outside 0 to 5
	/// do nothing.
	/// </summary>
	public void LoadPreviousCustomizationItem (int custItemId, int index) {
		int customizationIndex = index;

		if (customizationIndex < 0) {
			customizationItemIndexes [custItemId] = SaveManager.GetCustomizationItem (string.Format ("VehicleVisual{0:D2}", carIndex), custItemId);
			customizationIndex = customizationItemIndexes [custItemId];
		}

		Transform temp = null;
		switch (custItemId) {
		case 0:
			foreach (Material mat in vehicleBodyMaterialList) {
				mat.color = vehicleColorList [customizationIndex].color;
			}
			break;
		case 1:
			// Each child of the chosen wheel option carries one wheel's mesh. The clone exists
			// only to read that mesh and is destroyed straight after.
			for (int i = 0; i < vehicleWheelOptionList [customizationIndex].transform.childCount; i++) {
				temp = (Transform)Instantiate (vehicleWheelOptionList [customizationIndex].transform.GetChild (i));

				vehicleCurWheelList [i].GetComponent<MeshFilter> ().mesh = Instantiate (temp.GetComponent<MeshFilter> ().mesh);
				Destroy (temp.gameObject);
			}
			break;
		case 2:
			// The rim color sits on the wheel's own renderer. The caliper color in case 3 sits on
			// the wheel's parent Caliper object.
			foreach (Transform trans in vehicleCurWheelList) {
				foreach (Material mat in trans.GetComponent<Renderer> ().materials) {
					if (mat.name == "VehicleRim (Instance)") {
						mat.color = rimColorList [customizationIndex].color;
						// Only the first matching material per wheel is recolored.
						break;
					}
				}
			}
			break;
		case 3:
			foreach (Transform trans in vehicleCurWheelList) {
				foreach (Material mat in trans.parent.GetComponent<Renderer> ().materials) {
					if (mat.name == "Caliper (Instance)") {
						mat.color = caliperColorList [customizationIndex].color;
						break;
					}
				}
			}
			break;
		case 4:
			// The chosen spoiler option's first child supplies the mesh.
			temp = (Transform)Instantiate (vehicleSpoilerOptionList [customizationIndex].transform.GetChild (0));

			vehicleCurSpoiler.GetComponent<MeshFilter> ().mesh = Instantiate (temp.GetComponent<MeshFilter> ().mesh);
			Destroy (temp.gameObject);
			break;
		case 5:
			// Unlike cases 2 and 3, every material with this name is recolored.
			foreach (Material mat in (vehicleCurSpoiler.GetComponent<Renderer> ()).materials) {
				if (mat.name == "Spoiler (Instance)") {
					mat.color = spoilerColorList [customizationIndex].color;
				}
			}
			break;
		default:
			break;
		}
	}

	public VehiclePart GetVehicleWheelListItem (int index) {
		// The index uses the same option list positions as slots 1 and 4.
		return vehicleWheelOptionList [index].GetComponent<VehiclePart> ();
	}
	public VehiclePart GetVehicleSpoilerListItem (int index) {
		return vehicleSpoilerOptionList [index].GetComponent<VehiclePart> ();
	}

	#region Getter and Setters

	public int[] CustomizationItemIndexes {
		get { return this.customizationItemIndexes; }
	}

	public List<VehicleColor> VehicleColorList {
		get { return vehicleColorList; }
		set { vehicleColorList = value; }
	}

	public List<VehiclePart> VehicleWheelOptionList {
		get { return vehicleWheelOptionList; }
		set { vehicleWheelOptionList = value; }
	}

	public List<VehiclePart> VehicleSpoilerOptionList {
		get { return vehicleSpoilerOptionList; }
		set { vehicleSpoilerOptionList = value; }
	}

	public List<VehicleColor> RimColorList {
		get { return rimColorList; }
		set { rimColorList = value; }
	}

	public List<VehicleColor> CaliperColorList {
		get { return caliperColorList; }
		set { caliperColorList = value; }
	}

	public List<VehicleColor> SpoilerColorList {
		get { return spoilerColorList; }
		set { spoilerColorList = value; }
	}
	#endregion
}
