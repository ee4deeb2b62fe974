/*
 * Drives the menu's upgrade screen for the four upgrade levels of the selected car. Each
 * CustomizationType child is one upgrade row, addressed by its custID. Level -1 means not bought,
 * and the row shows a buy bar instead of its level bar. Clicking increase stores the row id and
 * opens a purchase popup. The popup's confirmation event calls IncreaseCustomizationLevel, which
 * charges, raises and saves the level and then redraws that row's bar and price. Start subscribes
 * to that event and runs the first InitializeCustomization, which needs the rows found in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizationForMenu : Customization {
	/// <summary>
	/// Each row is a car index and each column an upgrade id. Levels run from -1 up to this value,
	/// so a maximum of 4 allows bars 0 to 4.
	/// </summary>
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
	private ItemLocker itemLocker;
	private VehicleListManager vehicleListManager;

	/// <summary>
	/// This stays -1 until a row is clicked; IncreaseCustomizationLevel does nothing but log while
	/// it is negative.
	/// </summary>
	private int clickedCustID = -1;

	void Awake () {
		vehicleListManager = transform.parent.parent.Find ("MainMenu").GetComponent<VehicleListManager> ();
		clickedCustID = -1;
		customizationTypes = GetComponentsInChildren<CustomizationType> ();
		itemLocker = GameObject.Find("MainCanvas/MainMenu").GetComponent<ItemLocker> ();
	}

	public void GoBackForCameraChange () {
		vehicleListManager.ChangeIsRotateLocked (false);
		// Car index 11 moves the camera to position 1, all other cars to position 0.
		if (vehicleListManager.VehicleCur.GetComponent<CustomizationForGame>().carIndex != 11) {
			CameraListManager.instance.MoveCamera (0, 1f);
		} else {
			CameraListManager.instance.MoveCamera (1, 1f);
		}
	}
	

	void Start () {
		// The handler receives every confirmation from the shared popup, which is why it checks
		// the menu type.
		PopUpMenu.instance.OnConfirmationClicked += IncreaseCustomizationLevel;
		// This uses the game-wide selected car index.
		InitializeCustomization(GameManager.GetCarIndex());
	}

	public void OnIncreaseCustomizationClick (int custID) {
		SoundManager.PlaySfx (SoundManager.buttonPressedAudio);

		clickedCustID = custID;

		// The price is the one SetPriceAndBuyButton last stored in the row.
		PopUpMenu.instance.BuyAction (customizationTypes [custID].CustPrice, customizationTypes [custID].CustDescription, PopUpMenu.MenuType.Customization);
	}

	/// <summary>
	/// Method for calling when the player actually buys the customization level
	/// </summary>
	/// <param name="menuType">Menu type of the confirmed pop-up.</param>
	public void IncreaseCustomizationLevel (int menuType) {
		if (menuType == (int)PopUpMenu.MenuType.Customization) {
			if (clickedCustID >= 0) {
				PopUpMenu.instance.Checkout (customizationTypes [clickedCustID].CustPrice);
				// The level is raised and saved before the visuals are redrawn, because the redraw
				// reads the new level.
				custLevels [clickedCustID]++;
				SaveManager.SaveCustomizationItem (string.Format ("Vehicle{0:D2}", curVehicleIndex), clickedCustID, custLevels [clickedCustID]);
				IncreaseCustomizationLevelVisuals (clickedCustID);
			} else {
				Debug.Log ("Clicked Cust ID Error");
			}
		}

	}

	/// <summary>
	/// This mirrors the increase path but makes no charge.
	/// </summary>
	public void DecreaseCustomizationLevel (int custID) {
		custLevels [custID]--;
		SaveManager.SaveCustomizationItem (string.Format ("Vehicle{0:D2}", curVehicleIndex), custID, custLevels[custID]);
		DecreaseCustomizationLevelVisuals (custID);
	}

	private void IncreaseCustomizationLevelVisuals (int custID) {
		if (GarnorexAnalytics.Instance.LogSpendVirtualCurrency != null) {
			GarnorexAnalytics.Instance.LogSpendVirtualCurrency ("Engine Upgrade", "Cust" + custID + " - Level" + custLevels[custID], "Vehicle" + curVehicleIndex, "Coins", customizationTypes [custID].CustPrice);
		}
		// Bar child N stands for level N, so the level just reached gets filled. Going from -1 to
		// 0 also shows the bar row and hides the buy bar.
		BarClass customizationBar = customizationTypes [custID].transform.Find ("Bar").GetChild (custLevels [custID]).GetComponent<BarClass> ();
		customizationBar.Full.enabled = true;
		customizationBar.Potential.enabled = false;
		if (custLevels [custID] == 0) {
			customizationBar.transform.parent.gameObject.SetActive (true);
			customizationTypes [custID].transform.Find ("BuyBar").gameObject.SetActive (false);
		}
		SetPriceAndBuyButton (customizationTypes [custID]);
	}

	private void DecreaseCustomizationLevelVisuals (int custID) {
		// The bar to clear belongs to the old level, new level + 1. For example, going from 2 to 1
		// turns child 2 back to potential.
		BarClass customizationBar = customizationTypes [custID].transform.Find ("Bar").GetChild (custLevels [custID] + 1).GetComponent<BarClass> ();
		customizationBar.Full.enabled = false;
		customizationBar.Potential.enabled = true;
		// Back at -1 the bar row is hidden and the buy bar shown again.
		if (custLevels [custID] < 0) {
			customizationBar.transform.parent.gameObject.SetActive (false);
			customizationTypes [custID].transform.Find ("BuyBar").gameObject.SetActive (true);
		}
		SetPriceAndBuyButton (customizationTypes [custID]);
	}

	public override void InitializeCustomization (int curVehicleIndex) {
		base.InitializeCustomization (curVehicleIndex);

		// SetVisuals needs customizationTypes from Awake, so this must not run before Awake.
		SetVisuals ();
	}

	private void SetVisuals () {
		BarClass[] customizationBars;
		foreach (CustomizationType customType in customizationTypes) {
			// Inactive bars are included: a row hidden for another car, or a screen not shown yet.
			customizationBars = customType.transform.Find ("Bar").GetComponentsInChildren<BarClass> (true);
			if (custLevels [customType.custID] < 0) {
				if (customizationBars != null && customizationBars.Length > 0) {
					customizationBars[0].transform.parent.gameObject.SetActive (false);
					customType.transform.Find ("BuyBar").gameObject.SetActive (true);
				}
			} else {
				customType.transform.Find ("Bar").gameObject.SetActive (true);
				customType.transform.Find ("BuyBar").gameObject.SetActive (false);
			}
			// Bars up to the level are full, the rest up to the car's maximum show as potential,
			// and any beyond show nothing. For example, level 1 with maximum 3 and five bars gives
			// 0–1 full, 2–3 potential and 4 empty.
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
			SetPriceAndBuyButton (customType);
		}
	}

	private void SetPriceAndBuyButton (CustomizationType customType) {
		if (custLevels [customType.custID] >= 0) {
			// The price grows with the cube of the level: level 0 costs 1000, and level 2 costs
			// 8*250+1000 = 3000. Buying from level -1 costs 500.
			customType.CustPrice = (int)(Mathf.Pow (custLevels [customType.custID], 3)) * 250 + 1000;
		} else {
			customType.CustPrice = 500;
		}

		customType.transform.Find("MoneyContainer/CoinText").GetComponent<Text>().text = customType.CustPrice.ToString();

		// At the maximum, buying is disabled and the price hidden; the button images are dimmed to
		// alpha 120, and shown in full again below the maximum.
		if (custLevels [customType.custID] == customizationMaxValues[curVehicleIndex, customType.custID]) {
			customType.IncreaseButton.GetComponent<Button> ().interactable = false;
			Image[] buttonImages = customType.IncreaseButton.transform.Find ("Image-Mask").GetComponentsInChildren<Image> ();
			foreach (Image image in buttonImages) {
				image.color = new Color32 (255, 255, 255, 120);
			}
			customType.MoneyContainer.SetActive (false);
		} else {
			customType.MoneyContainer.SetActive (true);
			customType.IncreaseButton.GetComponent<Button> ().interactable = true;
			foreach (Image image in customType.IncreaseButton.transform.Find ("Image-Mask").GetComponentsInChildren<Image> ()) {
				image.color = new Color32 (255, 255, 255, 255);
			}
		}
	}
}
