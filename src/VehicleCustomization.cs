/*
 * Runs the vehicle customization screen for the current vehicle. It covers six categories: paint,
 * rims, rim colour, caliper colour, spoiler and spoiler colour. A fixed pool of buttons is reused
 * for whichever category tab is pressed. Clicking an item previews it on the model and puts its
 * price in a per-category basket. If the vehicle is still locked, the vehicle's price is added to
 * the basket too. selectedItemIndexes and basketPrices are indexed by the CustomizationState
 * value, as are the toggle images and the saved unlock keys, so the enum order ties them all
 * together. Checkout saves straight away when nothing is owed. Otherwise it opens a popup, whose
 * confirmation event calls BuyCustomizationItem to charge, unlock and save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VehicleCustomization : MonoBehaviour
{
    private GameObject customizationElementContainer;
    private VehicleListManager vehicleListManager;
    /// <summary>
    /// The pooled item buttons are collected once. CreateCustomizationButtons touches indexes 0 to
    /// 29, so the container needs at least 30 buttons, and no category may list more items than the
    /// pool holds.
    /// </summary>
    private Button[] buttonList;
    private Text rightSideButtonText;

    [Header("Button Prefab")]
    public Transform buttonTransform;

    [Header("Pop-Ups")]
    private Text shoppingCartPriceText;
    /// <summary>
    /// Holds the price of the previewed item in each category, or 0 when that item is already
    /// unlocked.
    /// </summary>
    private int[] basketPrices;

    /// <summary>
    /// WaitForRectangle keeps this true for about one second, and WaitForMainNumarator waits on it.
    /// </summary>
    private bool rectIsMoving;
    private GridLayoutGroup gridLayoutGroup;
    private RectTransform customizationListContainer;
    private Image[] customizationToggleImages;
    /// <summary>
    /// Holds the item index currently previewed in each category. It is loaded from the save file
    /// whenever the screen opens.
    /// </summary>
    private int[] selectedItemIndexes;
    /// <summary>
    /// Holds the vehicle's price while the vehicle is still locked, and 0 otherwise. It is added to
    /// every basket total.
    /// </summary>
    private int vehiclePriceForCust;

    private GameObject vehicle;
    private CustomizationForGame vehicleCustomizationForGame;
    private VehicleCameraControllerClass vehicleCameraController;

    /// <summary>
    /// The order must match the six toggle images, both six-slot arrays and the number inside the
    /// saved unlock keys.
    /// </summary>
    private enum CustomizationState { COLOR, RIM, RIMCOLOR, CALIPERCOLOR, SPOILER, SPOILERCOLOR }
    private CustomizationState customizationState;

    private void Awake()
    {
        vehicleListManager = transform.parent.Find("MainMenu").GetComponent<VehicleListManager>();
        customizationElementContainer = transform.Find("CustomizationScrollRectangle/CustomizationElementContainer").gameObject;

        rightSideButtonText = transform.Find("BottomMenu/ChooseOrBuyButtonContainer/ChooseOrBuyButtonText").GetComponent<Text>();

        customizationListContainer = customizationElementContainer.GetComponent<RectTransform>();
        buttonList = customizationElementContainer.GetComponentsInChildren<Button>();

        // Despite the name, this only numbers the pooled buttons (see DeleteContainerContents).
        DeleteContainerContents();

        gridLayoutGroup = customizationElementContainer.GetComponent<GridLayoutGroup>();

        shoppingCartPriceText = transform.Find("ShoppingCart/Price").GetComponent<Text>();

        // Each array has one slot per category.
        selectedItemIndexes = new int[6];
        basketPrices = new int[6];
        rectIsMoving = false;

        customizationToggleImages = new Image[6];
        customizationToggleImages[0] = transform.Find("ButtonHolder/PaintButton/Pressed").GetComponent<Image>();
        customizationToggleImages[1] = transform.Find("ButtonHolder/RimButton/Pressed").GetComponent<Image>();
        customizationToggleImages[2] = transform.Find("ButtonHolder/RimColorButton/Pressed").GetComponent<Image>();
        customizationToggleImages[3] = transform.Find("ButtonHolder/CaliperButton/Pressed").GetComponent<Image>();
        customizationToggleImages[4] = transform.Find("ButtonHolder/SpoilerButton/Pressed").GetComponent<Image>();
        customizationToggleImages[5] = transform.Find("ButtonHolder/SpoilerColorButton/Pressed").GetComponent<Image>();

        customizationState = CustomizationState.COLOR;
    }

    private void OnEnable()
    {
        if (vehicleListManager.VehicleCur != null)
        {
            vehicle = vehicleListManager.VehicleCur;
            vehicleCustomizationForGame = vehicle.GetComponent<CustomizationForGame>();
            vehicleCameraController = vehicle.GetComponent<VehicleCameraControllerClass>();

            // Car index 11 gets no spoiler tab. ChangeCamera also picks different camera positions
            // for that car.
            if (vehicleCustomizationForGame.carIndex == 11)
            {
                customizationToggleImages[4].transform.parent.gameObject.SetActive(false);

            }
            else
            {
                customizationToggleImages[4].transform.parent.gameObject.SetActive(true);
            }
            
            //Load up which item the customization item is set to in save file
            for (int i = 0; i < selectedItemIndexes.Length; i++)
            {
                // The save key is per car. Car index 3 reads "VehicleVisual03", with slot i
                // holding that category's chosen item.
                selectedItemIndexes[i] = SaveManager.GetCustomizationItem(string.Format("VehicleVisual{0:D2}", GameManager.GetCarIndex()), i);
                basketPrices[i] = 0;
            }

            // A spoiler choice of 0 hides the spoiler-colour tab. PreviewCustomizationItem applies
            // the same rule when the spoiler changes.
            if (selectedItemIndexes[4] == 0)
            {
                customizationToggleImages[5].transform.parent.gameObject.SetActive(false);
            }
            else
            {
                customizationToggleImages[5].transform.parent.gameObject.SetActive(true);
            }

            for (int i = 0; i < customizationToggleImages.Length; i++)
            {
                // The paint tab starts pressed and non-interactable, so pressing the active tab
                // again does nothing.
                if (i == 0)
                {
                    customizationToggleImages[i].enabled = true;
                    customizationToggleImages[i].transform.parent.GetComponent<Button>().interactable = false;
                }
                else
                {
                    customizationToggleImages[i].enabled = false;
                    customizationToggleImages[i].transform.parent.GetComponent<Button>().interactable = true;
                }
            }

            SetRightSideButtonText(!(isCustomizationItemUnlocked(SaveManager.GetCustomizationItem(string.Format("VehicleVisual{0:D2}", GameManager.GetCarIndex()), 0), CustomizationState.COLOR)), ref rightSideButtonText);

            ChangeCamera(0);
            // Passing true as isStart keeps the spray sound from playing when the screen first
            // opens.
            CreateCustomizationButtons(GetCustomizationState(0), true);

            //If the car is unlocked, it means it is already bought, so there is no point to adding its price again to the shopping cart.
            if (vehicleListManager.isVehicleLocked())
            {
                // The locked vehicle's price is added, so the first checkout buys the car together
                // with its parts.
                vehiclePriceForCust = vehicleCustomizationForGame.vehiclePrice;
                PopUpMenu.instance.SetVehicleNameForPopUp(I2.Loc.ScriptLocalization.Get("Car") + string.Format(" {0:D2}", (GameManager.VehicleCurIndex + 1)));
            }
            else
            {
                vehiclePriceForCust = 0;
            }

            // Sets the button label and cart text from the basket, which holds only the vehicle
            // price at this point.
            CalculateShoppingBasket();
        }
    }

    private void Start()
    {
        // The popup reports every confirmation with a menu type. BuyCustomizationItem acts only on
        // type 3.
        PopUpMenu.instance.OnConfirmationClicked += BuyCustomizationItem;
    }

    /// <summary>
    /// Stamps each pooled button with its position in the pool. CustomizationButtonAction reads
    /// that number as the item index within the active category.
    /// </summary>
    private void DeleteContainerContents()
    {
        for (int i = 0; i < buttonList.Length; i++)
        {
            buttonList[i].GetComponent<CustomizationIndex>().index = i;
        }
    }

    /// <summary>
    /// The category tabs call this with 0 to 5. It highlights the chosen tab, disables it, and
    /// re-enables all the others.
    /// </summary>
    public void CreateCustomizationButtonsFromInt(int state)
    {
        for (int i = 0; i < customizationToggleImages.Length; i++)
        {
            if (state == i)
            {
                customizationToggleImages[i].enabled = true;
                customizationToggleImages[i].transform.parent.GetComponent<Button>().interactable = false;
            }
            else
            {
                customizationToggleImages[i].enabled = false;
                customizationToggleImages[i].transform.parent.GetComponent<Button>().interactable = true;
            }
        }

        CreateCustomizationButtons(GetCustomizationState(state), false);
    }
    
    /// <summary>
    /// Moving the camera is a side effect of this call, so each tab switch also frames the matching
    /// part.
    /// </summary>
    private CustomizationState GetCustomizationState(int index)
    {
        ChangeCamera(index);

        switch (index)
        {
            case 0:
                return CustomizationState.COLOR;
            case 1:
                return CustomizationState.RIM;
            case 2:
                return CustomizationState.RIMCOLOR;
            case 3:
                return CustomizationState.CALIPERCOLOR;
            case 4:
                return CustomizationState.SPOILER;
            case 5:
                return CustomizationState.SPOILERCOLOR;
            default:
                return CustomizationState.COLOR;
        }
    }

    /// <summary>
    /// A negative index is the view used on leaving the screen, and 0 is the paint view. Both pick
    /// a CameraListManager position, with separate positions for car index 11. Higher indexes lock
    /// rotation and fly to the vehicle's own customization camera at that index. Setting
    /// CurrentCameraIndex to -1 marks that no listed position is active.
    /// </summary>
    private void ChangeCamera(int index)
    {
        if (index < 0)
        {
            vehicleListManager.ChangeIsRotateLocked(false);

            if (vehicleListManager.VehicleCur.GetComponent<CustomizationForGame>().carIndex != 11)
            {
                CameraListManager.instance.MoveCamera(0, 1);
            }
            else
            {
                CameraListManager.instance.MoveCamera(1, 1);
            }
        }
        else if (index == 0)
        {
            vehicleListManager.ChangeIsRotateLocked(false);
            if (vehicleListManager.VehicleCur.GetComponent<CustomizationForGame>().carIndex != 11)
            {
                CameraListManager.instance.MoveCamera(2, 1);
            }
            else
            {
                CameraListManager.instance.MoveCamera(3, 1);
            }
        }
        else
        {
            vehicleListManager.ChangeIsRotateLocked(true);
            CameraListManager.instance.CurrentCameraIndex = -1;
            CameraSwitcher.Instance.MoveCamera(1, vehicleCameraController.CustomizationCameraList[index].position, vehicleCameraController.CustomizationCameraList[index].rotation);
        }
    }

    private void CreateCustomizationButtons(CustomizationState state, bool isStart)
    {
        int customizationListCount = 0;

        // Records the active category and its item count. Each category plays its own sound,
        // except paint on first open.
        switch (state)
        {
            case CustomizationState.COLOR:
                customizationState = CustomizationState.COLOR;
                customizationListCount = vehicleCustomizationForGame.VehicleColorList.Count;
                if (!isStart)
                {
                    SoundManager.PlaySfx(SoundManager.sprayAudio);
                }
                break;
            case CustomizationState.RIM:
                customizationState = CustomizationState.RIM;
                customizationListCount = vehicleCustomizationForGame.VehicleWheelOptionList.Count;
                SoundManager.PlaySfx(SoundManager.rimChangeAudio);
                break;
            case CustomizationState.RIMCOLOR:
                customizationState = CustomizationState.RIMCOLOR;
                customizationListCount = vehicleCustomizationForGame.RimColorList.Count;
                SoundManager.PlaySfx(SoundManager.sprayAudio);
                break;
            case CustomizationState.CALIPERCOLOR:
                customizationState = CustomizationState.CALIPERCOLOR;
                customizationListCount = vehicleCustomizationForGame.CaliperColorList.Count;
                SoundManager.PlaySfx(SoundManager.sprayAudio);
                break;
            case CustomizationState.SPOILER:
                customizationState = CustomizationState.SPOILER;
                customizationListCount = vehicleCustomizationForGame.VehicleSpoilerOptionList.Count;
                SoundManager.PlaySfx(SoundManager.buttonPressedAudio);
                break;
            case CustomizationState.SPOILERCOLOR:
                customizationState = CustomizationState.SPOILERCOLOR;
                customizationListCount = vehicleCustomizationForGame.SpoilerColorList.Count;
                SoundManager.PlaySfx(SoundManager.sprayAudio);
                break;
            default:
                break;
        }

        // The cell width feeds the belt-width calculation below.
        gridLayoutGroup.cellSize = new Vector2(170, 120);

        for (int i = 0; i < customizationListCount; i++)
        {
            buttonList[i].gameObject.SetActive(true);
            ButtonSettings(ref buttonList[i], i, customizationState);
        }

        // Pool buttons beyond the item count are hidden, up to the fixed 30.
        for (int i = customizationListCount; i < 30; i++)
        {
            buttonList[i].gameObject.SetActive(false);
        }

        // With 5 items and a spacing of 10, the width is 5 * (170 + 10) - 10 = 890. The container
        // becomes 930 wide and is moved to y = -445.
        float beltSize = (customizationListCount * (gridLayoutGroup.cellSize.x + gridLayoutGroup.spacing.x)) - gridLayoutGroup.spacing.x;

        customizationListContainer.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, beltSize + 40);
        customizationListContainer.anchoredPosition = new Vector2(0, -(beltSize) * 0.5f + 0 * (gridLayoutGroup.cellSize.x + gridLayoutGroup.spacing.x));

        // The coroutine is started by name, so StopCoroutine can cancel a run from a previous tab
        // before a new one starts.
        StopCoroutine("WaitForMainNumarator");
        StartCoroutine("WaitForMainNumarator");
    }

    public void CustomizationButtonAction(Button button)
    {
        // The enum value doubles as the category slot, so one click updates both the preview and
        // that slot's basket price.
        PreviewCustomizationItem((int)customizationState, button.GetComponent<CustomizationIndex>().index);
        SetCustomizationPrice(button.GetComponent<CustomizationIndex>().index, customizationState);
        SoundManager.PlaySfx(SoundManager.buttonPressedAudio);
    }

    /// <summary>
    /// Colour categories tint ImageContainer and hide the part image with the mask off. Rim and
    /// spoiler categories show the part's sprite inside the mask. Locked items get a grouped price
    /// tag, so 2500 shows as "2,500". Unlocked items hide the tag.
    /// </summary>
    private void ButtonSettings(ref Button button, int index, CustomizationState state)
    {
        switch (state)
        {
            case CustomizationState.COLOR:

                button.transform.Find("ImageContainer").GetComponent<Image>().color = vehicleCustomizationForGame.VehicleColorList[index].color;
                button.transform.Find("ImageContainer").GetComponent<Mask>().enabled = false;
                button.transform.FindChild("ImageContainer/RimImage").gameObject.SetActive(false);

                break;
            case CustomizationState.RIM:

                GameObject imageObj = button.transform.FindChild("ImageContainer/RimImage").gameObject;
                imageObj.SetActive(true);
                imageObj.GetComponent<Image>().sprite = vehicleCustomizationForGame.GetVehicleWheelListItem(index).vehiclePartSprite;
                button.transform.Find("ImageContainer").GetComponent<Mask>().enabled = true;
                
                break;
            case CustomizationState.RIMCOLOR:
                button.transform.Find("ImageContainer").GetComponent<Image>().color = vehicleCustomizationForGame.RimColorList[index].color;
                button.transform.Find("ImageContainer").GetComponent<Mask>().enabled = false;
                button.transform.FindChild("ImageContainer/RimImage").gameObject.SetActive(false);
                break;
            case CustomizationState.CALIPERCOLOR:
                button.transform.Find("ImageContainer").GetComponent<Image>().color = vehicleCustomizationForGame.CaliperColorList[index].color;
                button.transform.Find("ImageContainer").GetComponent<Mask>().enabled = false;
                button.transform.FindChild("ImageContainer/RimImage").gameObject.SetActive(false);
                break;
            case CustomizationState.SPOILER:
                imageObj = button.transform.FindChild("ImageContainer/RimImage").gameObject;
                imageObj.SetActive(true);
                imageObj.GetComponent<Image>().sprite = vehicleCustomizationForGame.GetVehicleSpoilerListItem(index).vehiclePartSprite;
                button.transform.Find("ImageContainer").GetComponent<Mask>().enabled = true;
                break;
            case CustomizationState.SPOILERCOLOR:
                button.transform.Find("ImageContainer").GetComponent<Image>().color = vehicleCustomizationForGame.SpoilerColorList[index].color;
                button.transform.Find("ImageContainer").GetComponent<Mask>().enabled = false;
                button.transform.FindChild("ImageContainer/RimImage").gameObject.SetActive(false);
                break;
            default:
                break;
        }

        if (!isCustomizationItemUnlocked(index, state))
        {
            button.transform.FindChild("CoinTextImageHolder").gameObject.SetActive(true);
            button.transform.FindChild("CoinTextImageHolder/CostText").GetComponent<Text>().text = string.Format("{0:0,0}", GetCustomizationItemPrice(index, state));
        }
        else
        {
            button.transform.FindChild("CoinTextImageHolder").gameObject.SetActive(false);
        }
    }

    private void PreviewCustomizationItem(int custItemId, int index)
    {
        // Picking the already selected item changes nothing and does not reload the model.
        if (index == selectedItemIndexes[custItemId])
            return;

        //Change index for itemType
        selectedItemIndexes[custItemId] = index;

        // Category 4 is the spoiler. Choosing item 0 hides the spoiler-colour tab, and any other
        // item shows it.
        if (custItemId == 4)
        {
            if(index == 0)
            {
                customizationToggleImages[5].transform.parent.gameObject.SetActive(false);
            }
            else
            {
                customizationToggleImages[5].transform.parent.gameObject.SetActive(true);
            }
        }
        
        // Applies the new choice to the vehicle model right away, as a preview only. Nothing is
        // saved here.
        vehicleCustomizationForGame.LoadPreviousCustomizationItem(custItemId, selectedItemIndexes[custItemId]);
    }

    /// <summary>
    /// Turns vertical scrolling on while WaitForRectangle runs, then turns it off again.
    /// StartCoroutine runs WaitForRectangle up to its first yield, so rectIsMoving is already true
    /// when the loop checks it.
    /// </summary>
    private IEnumerator WaitForMainNumarator()
    {
        StopCoroutine("WaitForRectangle");

        rectIsMoving = false;
        customizationListContainer.parent.GetComponent<ScrollRect>().vertical = true;

        StartCoroutine("WaitForRectangle");

        while (rectIsMoving)
        {
            yield return null;
        }

        customizationListContainer.parent.GetComponent<ScrollRect>().vertical = false;

        yield return null;
    }

    private IEnumerator WaitForRectangle()
    {
        rectIsMoving = true;
        float timeTemp = 0;
        // Adds frame times until one second has passed.
        while (timeTemp < 1)
        {
            timeTemp += Time.deltaTime;
            yield return null;
        }

        rectIsMoving = false;

        yield return null;
    }

    private void SetCustomizationPrice(int index, CustomizationState state)
    {
        // Uses the same unlock key as isCustomizationItemUnlocked. An owned item adds nothing to
        // the basket.
        if (SaveManager.GetUnlockValue(string.Format("VehicleVisual{0:D2}", GameManager.GetCarIndex()) + "Customization-" + (int)state + "--" + index) == 1)
        {
            basketPrices[(int)state] = 0;
        }
        else
        {
            basketPrices[(int)state] = GetCustomizationItemPrice(index, state);
        }

        CalculateShoppingBasket();
    }

    private int GetCustomizationItemPrice(int index, CustomizationState state)
    {
        switch (state)
        {
            case CustomizationState.COLOR:
                return vehicleCustomizationForGame.VehicleColorList[index].price;
            case CustomizationState.RIM:
                return vehicleCustomizationForGame.GetVehicleWheelListItem(index).vehiclePartPrice;
            case CustomizationState.RIMCOLOR:
                return vehicleCustomizationForGame.RimColorList[index].price;
            case CustomizationState.CALIPERCOLOR:
                return vehicleCustomizationForGame.CaliperColorList[index].price;
            case CustomizationState.SPOILER:
                return vehicleCustomizationForGame.GetVehicleSpoilerListItem(index).vehiclePartPrice;
            case CustomizationState.SPOILERCOLOR:
                return vehicleCustomizationForGame.SpoilerColorList[index].price;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Adds the vehicle price and all six category prices. A positive total labels the button
    /// "Buy"; zero labels it "Save".
    /// </summary>
    private int CalculateShoppingBasket()
    {
        int carCoinTemp = vehiclePriceForCust;

        foreach (int i in basketPrices)
        {
            carCoinTemp += i;
        }

        bool condition = carCoinTemp > 0;

        if (condition)
        {
            SetRightSideButtonText(true, ref rightSideButtonText);
            shoppingCartPriceText.text = string.Format("{0:0,0}", carCoinTemp);
        }
        else
        {
            SetRightSideButtonText(false, ref rightSideButtonText);

            // A total of 0 is written with ToString because the "0,0" format pads to two digits
            // and would show "00".
            shoppingCartPriceText.text = carCoinTemp.ToString();
        }

        return carCoinTemp;
    }

    private void SetRightSideButtonText(bool condition, ref Text textToChange)
    {
        if (condition)
        {
            textToChange.text = I2.Loc.ScriptLocalization.Get("Buy");
        }
        else
        {
            textToChange.text = I2.Loc.ScriptLocalization.Get("Save");
        }
    }

    /// <summary>
    /// When nothing is owed, only unlocked selections are saved. The vehicle is rearranged, the
    /// exit camera is restored and the menu goes back. When coins are owed, the popup gets the
    /// price breakdown, and the purchase continues only through its confirmation event.
    /// </summary>
    public void CheckoutShoppingBasket()
    {
        if (CalculateShoppingBasket() <= 0)
        {
            for (int i = 0; i < selectedItemIndexes.Length; i++)
            {
                if (isCustomizationItemUnlocked(selectedItemIndexes[i], (CustomizationState)i))
                {
                    SaveManager.SaveCustomizationItem(string.Format("VehicleVisual{0:D2}", GameManager.GetCarIndex()), i, selectedItemIndexes[i]);
                }
            }

            vehicleListManager.VehicleArrangements();
            ChangeCamera(-1);
            GameManager.MenuManager.GoBack();
        }
        else
        {
            PopUpMenu.instance.SetShoppingBasketText(basketPrices, vehiclePriceForCust, CalculateShoppingBasket());
        }
    }

    /// <summary>
    /// Type 3 confirms this basket. It charges the total and unlocks the vehicle if its price was
    /// included. It then saves and unlocks the current selection in all six categories, logging
    /// spend only where a price was paid. Finally it empties the basket and redraws the buttons so
    /// the price tags disappear.
    /// </summary>
    public void BuyCustomizationItem(int menuType)
    {
        if (menuType == 3)
        {
            PopUpMenu.instance.Checkout(CalculateShoppingBasket());

            if (vehiclePriceForCust > 0)
            {
                vehicleListManager.UnlockVehicle();
            }

            for (int i = 0; i < selectedItemIndexes.Length; i++)
            {
                SaveManager.SaveCustomizationItem(string.Format("VehicleVisual{0:D2}", GameManager.GetCarIndex()), i, selectedItemIndexes[i]);
                SaveManager.SaveUnlockValue(string.Format("VehicleVisual{0:D2}", GameManager.GetCarIndex()) + "Customization-" + i + "--" + selectedItemIndexes[i], 1);

                if (basketPrices[i] > 0 && GarnorexAnalytics.Instance.LogSpendVirtualCurrency != null)
                {
                    GarnorexAnalytics.Instance.LogSpendVirtualCurrency("Vehicle Customization", "Cust-" + i + "--" + selectedItemIndexes[i], "Vehicle " + GameManager.GetCarIndex(), "Coins", basketPrices[i]);
                }

                basketPrices[i] = 0;
            }

            vehiclePriceForCust = 0;
            CalculateShoppingBasket();
            CreateCustomizationButtons(customizationState, false);
        }
    }
    
    /// <summary>
    /// Leaves without saving. It restores the exit camera and drops the vehicle price. For each of
    /// the six categories, it calls LoadPreviousCustomizationItem on the model with -1 in place of
    /// an item index.
    /// </summary>
    public void GoBackWithoutSaving()
    {
        ChangeCamera(-1);

        vehiclePriceForCust = 0;

        if (vehicleCustomizationForGame != null)
        {
            vehicleListManager.VehicleArrangements();

            for (int i = 0; i < selectedItemIndexes.Length; i++)
                vehicleCustomizationForGame.LoadPreviousCustomizationItem(i, -1);
        }
    }

    private bool isCustomizationItemUnlocked(int index, CustomizationState state)
    {
        // For car 3, rim category 1, item 4, the key is "VehicleVisual03Customization-1--4". The
        // item counts as unlocked only when the stored value is exactly 1.
        if (SaveManager.GetUnlockValue(string.Format("VehicleVisual{0:D2}", GameManager.GetCarIndex()) + "Customization-" + (int)state + "--" + index) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
