/*
 * Drives the main-menu vehicle picker. Arrow buttons cycle through 3D vehicle models, and each
 * selection updates the lock overlay, price, button text and both customization menus. The bottom
 * button either chooses an unlocked car or opens a purchase popup. Awake finds child UI by path,
 * but Start gathers the scene references only when the active scene is "MainMenu_Racer", so the
 * selection and purchase methods need that scene. Confirmed purchases arrive through the popup
 * event that BuyCar subscribes to.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VehicleListManager : MonoBehaviour
{
	Text rightSideButtonText;

	Button[] arrowButtons;

	GameObject vehicleCur;
	GameObject[] custButtons;

	CustomizationForGame vehicleCustomizationForGame;
	ItemLocker itemLocker;
	Vehicle3DList vehicle3DList;
	CustomizationForMenu customizationForMenu;
	CustomizationForMenuVisuals customizationForMenu2;
	Rotater rotateClass;

	private void Awake()
	{
		rightSideButtonText = transform.Find("BottomMenuBar/ChooseOrBuyContainer/Text").GetComponent<Text>();

		custButtons = new GameObject[2];
		custButtons[0] = transform.Find("BottomMenuBar/VisualCustomizationContainer/VisualCustomizationButton").gameObject;
		custButtons[1] = transform.Find("BottomMenuBar/EngineCustomizationContainer/EngineCustomizationButton").gameObject;

		arrowButtons = new Button[2];
		arrowButtons[0] = transform.Find("RightArrow").GetComponent<Button>();
		arrowButtons[1] = transform.Find("LeftArrow").GetComponent<Button>();
	}

	private void OnEnable()
	{
		// OnEnable runs after Awake, so arrowButtons exists here; it re-enables the arrows that
		// the customization and choose actions disable.
		SetRightSideButtonText(isVehicleLocked());
		foreach (Button button in arrowButtons)
		{
			button.interactable = true;
		}
	}

	void Start()
	{
		if (SceneManager.GetActiveScene().name == "MainMenu_Racer")
		{
			vehicle3DList = GameObject.Find("3DVehicles").GetComponent<Vehicle3DList>();
			itemLocker = transform.GetComponent<ItemLocker>();
			rotateClass = GameObject.Find("Vehicle3DList").GetComponent<Rotater>();
			customizationForMenu = transform.parent.transform.Find("EngineCustomizationMenu/VehicleCustomization").GetComponent<CustomizationForMenu>();
			customizationForMenu2 = transform.parent.transform.Find("MainMenu/VehicleCustomization").GetComponent<CustomizationForMenuVisuals>();
			// Restores the selection to the position of the last played car's id in the vehicle id
			// list.
			GameManager.VehicleCurIndex = System.Array.IndexOf(global::Vehicle3DList.VehicleIdList, SaveManager.GetLastPlayedCar());
			VehicleArrangements();
			PopUpMenu.instance.OnConfirmationClicked += BuyCar;
		}
	}

	public bool isVehicleLocked()
	{
		// Only a stored value of exactly 1 counts as unlocked; a GetCarIndex of 3 gives the key
		// "Vehicle03".
		if (SaveManager.GetUnlockValue(string.Format("Vehicle{0:D2}", GameManager.GetCarIndex()))==1)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	public void ChangeIsRotateLocked(bool condition)
	{
		rotateClass.IsRotateLocked = condition;
	}

	void ShowItemLock(bool condition)
	{
		itemLocker.ActivateTheLockItem(condition);

		foreach (GameObject button in custButtons)
		{
			// Hides the whole containers, not just the buttons, while the car is locked.
			button.transform.parent.gameObject.SetActive(!condition);
		}
	}

	public void UnlockVehicle()
	{
		SoundManager.PlaySfx(SoundManager.carUnlockAudio);
		SaveManager.SaveUnlockValue(string.Format("Vehicle{0:D2}", GameManager.GetCarIndex()), 1);
		ShowItemLock(false);
	}

	void SetRightSideButtonText(bool condition)
	{
		if (condition)
		{
			rightSideButtonText.text = ScriptLocalization.Get("Buy");
		}
		else
		{
			rightSideButtonText.text = ScriptLocalization.Get("Next");
		}
	}

	public void NextVehicle()
	{
		SoundManager.PlaySfx(SoundManager.buttonPressedAudio);
		// The current model is hidden before the index moves, so only the new one shown by
		// VehicleArrangements stays visible.
		vehicle3DList.VehicleList[GameManager.VehicleCurIndex].SetActive(false);
		// Wraps around: from the last model to 0 here, and from 0 to the last in PrevVehicle.
		if (GameManager.VehicleCurIndex == vehicle3DList.VehicleList.Length - 1)
		{
			GameManager.VehicleCurIndex = 0;
		}
		else
		{
			GameManager.VehicleCurIndex++;
		}
		VehicleArrangements();
	}

	public void PrevVehicle()
	{
		SoundManager.PlaySfx(SoundManager.buttonPressedAudio);
		vehicle3DList.VehicleList[GameManager.VehicleCurIndex].SetActive(false);
		if (GameManager.VehicleCurIndex == 0)
		{
			GameManager.VehicleCurIndex = vehicle3DList.VehicleList.Length - 1;
		}
		else
		{
			GameManager.VehicleCurIndex--;
		}
		VehicleArrangements();
	}

	public void VehicleArrangements()
	{
		vehicleCur = vehicle3DList.VehicleList[GameManager.VehicleCurIndex];
		vehicleCur.SetActive(true);

		vehicleCustomizationForGame = vehicleCur.GetComponent<CustomizationForGame>();
		itemLocker.SetCoinsToUnlock(vehicleCur.GetComponent<CustomizationForGame>().vehiclePrice);

		ShowItemLock(isVehicleLocked());
		SetRightSideButtonText(isVehicleLocked());
		customizationForMenu.InitializeCustomization(GameManager.GetCarIndex());
		customizationForMenu2.InitializeCustomization(GameManager.GetCarIndex());
	}

	public void BuyCar(int menuType)
	{
		// Only menu type 0 is a car purchase; ChooseOrBuyVehicle opens the popup with that same 0.
		if(menuType == 0)
		{
			PopUpMenu.instance.Checkout(vehicleCustomizationForGame.vehiclePrice);
			UnlockVehicle();
			// Runs after UnlockVehicle so the text reads the newly saved unlock value.
			SetRightSideButtonText(isVehicleLocked());
			customizationForMenu.InitializeCustomization(GameManager.GetCarIndex());
			customizationForMenu2.InitializeCustomization(GameManager.GetCarIndex());

			if (GarnorexAnalytics.Instance.LogSpendVirtualCurrency != null)
			{
				GarnorexAnalytics.Instance.LogSpendVirtualCurrency("Vehicle Purchase", string.Format("Vehicle{0:D2}", GameManager.GetCarIndex()), "-", "Coins", vehicleCustomizationForGame.vehiclePrice);
			}
		}
	}

	public void VisualCustomizationButtonAction()
	{
		foreach (Button button in arrowButtons)
		{
			button.interactable = false;
		}
		GameManager.MenuManager.OnShowVisualCustomization();
	}

	public void EngineCustomizationButtonAction()
	{
		foreach (Button button in arrowButtons)
		{
			button.interactable = false;
		}
		// Moves the camera over 1.0 to the current vehicle's first customization camera point,
		// then locks model rotation.
		CameraSwitcher.Instance.MoveCamera(1.0f, vehicleCur.GetComponent<VehicleCameraControllerClass>().CustomizationCameraList[0].position, vehicleCur.GetComponent<VehicleCameraControllerClass>().CustomizationCameraList[0].rotation);
		CameraListManager.instance.CurrentCameraIndex = 2;
		ChangeIsRotateLocked(true);
		GameManager.MenuManager.OnShowEngineCustomization();
	}

	public void ChooseOrBuyVehicle()
	{
		if (!this.isVehicleLocked())
		{
			foreach (Button button in arrowButtons)
			{
				button.interactable = false;
			}
			GameManager.SetCarIndex(GameManager.GetCarIndex());
			// Saving this index lets Start reselect the same car next time.
			SaveManager.SaveLastPlayedVehicle(GameManager.GetCarIndex());
			GameManager.MenuManager.OnShowLevelMenuPressed();
		}
		else
		{
			// The label is 1-based: selection index 2 shows "Car 03" after the localized word.
			PopUpMenu.instance.BuyAction(vehicleCustomizationForGame.vehiclePrice, ScriptLocalization.Get("Car") + string.Format(" {0:D2}", GameManager.VehicleCurIndex + 1), 0);
		}
		SoundManager.PlaySfx(SoundManager.buttonPressedAudio);
	}

	public GameObject VehicleCur { get { return vehicleCur; } set { vehicleCur = value; } }
	public Vehicle3DList Vehicle3DList { get { return vehicle3DList; } set { vehicle3DList = value; } }
}
