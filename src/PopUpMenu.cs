/*
 * Drives the shared modal pop-up: a purchase confirmation for one item or a multi-item basket, an
 * insufficient-coins warning, a quit prompt and a reward prompt, each a child panel switched on
 * over the pop-up screen. A caller such as the level list calls BuyAction or
 * SetShoppingBasketText, which stores the purchase type, shows the screen and chooses the purchase
 * or warning panel by checking the coin balance. The confirm button calls OnConfirmation, which
 * passes that type to the OnConfirmationClicked handlers; the handler that owns the type calls
 * Checkout to spend coins and close. Hide switches every panel off and clears the active flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopUpMenu : MenuScreen
{
    /// <summary>
    /// Set in Awake; LevelListManager reaches the pop-up through it to subscribe and to start
    /// purchases.
    /// </summary>
    public static PopUpMenu instance;

    private GameObject popUpParent;             //Parent of all pop-up
    private GameObject popUpForPurchase;        //Can be item, vehicle, basket, or level
    private GameObject popUpForQuit;            //Quit activations
    private GameObject popUpNotEnoughFunds;     //Insufficient coins warning
    private GameObject popUpForReward;          //Reward options

    private GameObject basket;                  //Basket version for multiple items purchasion
    private GameObject onlyOneItem;             //When shopping just for one item

    private Text coinsToUnlockText;             //Coins to unlock the item
    private Text explanationText;               //One item explanation

    private string shopingCartText;             //To build a string to sent basket version
    private Text popUpTotalPrice;               //Total price of basket version

    private MenuSystem menuSystem;              //Reference to main MenuSystem 

    //Type of item will be purchased from store
    private int purchasedItemType;
    /// <summary>
    /// Set true by each method that opens a panel and set false only by Hide.
    /// </summary>
    private bool isPopUpActive;

    /// <summary>Purchase types: 0 car, 1 level, 2 customization, 3 basket.</summary>
    public static class MenuType { public const int Customization = 2; }

    #region Events
    /// <summary>
    /// Receives the stored purchase type, so each handler can act only on its own type;
    /// LevelListManager acts on 1. Initialization sets it to null, which drops any handler added
    /// before this Awake ran.
    /// </summary>
    public Action<int> OnConfirmationClicked { get; set; }
    #endregion

    #region Properties
    public bool IsPopUpActive { get { return isPopUpActive; } }
    #endregion

    protected override void Awake()
    {
        // Assigned before Initialization because Initialization writes purchasedItemType through
        // instance.
        instance = this;
        Initialization();
        base.Awake();
        menuSystem = GetComponentInParent<MenuSystem>();
    }

    public void QuitPopUpApprove()
    {
        Application.Quit();
        return;
    }

    public override void Show(float fade, TransitionDirection direction, SimpleTween.Callback callback)
    {
        base.Show(fade, direction, callback);
    }

    public void Hide()
    {
        //Cancel all pop-up
        CancelPopUp();
        //Hide the main popop
        base.Hide(0.3f, TransitionDirection.Back, null);
        isPopUpActive = false;
    }

    public void ActivateQuitPopUp()
    {
        // Shown directly rather than through MenuSystem.ShowScreen, so the pop-up is not pushed
        // onto the screen history and GoBack does not pop it.
        menuSystem.PopUpMenu.Show(0.3f, TransitionDirection.Forward, null);
        popUpForQuit.SetActive(true);
        isPopUpActive = true;
    }

    public void ActivateRewardPopUp()
    {
        menuSystem.PopUpMenu.Show(0.3f, TransitionDirection.Forward, null);
        popUpForReward.SetActive(true);
        isPopUpActive = true;
    }

    public void QuitRewardPopUp()
    {
        Hide();
        if (GarnorexAnalytics.Instance.LogEarnVirtualCurrency != null)
        {
            GarnorexAnalytics.Instance.LogEarnVirtualCurrency(
                "Reward", "Update Reward", "Coins", 30000f);
        }
        SaveManager.AddCoins(30000);
    }

    private void Initialization()
    {
        // Reset event
        OnConfirmationClicked = null;

        popUpForPurchase = transform.Find("PopUpPurchase").gameObject;
        popUpNotEnoughFunds = transform.Find("PopUpInsufficientCoins").gameObject;
        popUpForQuit = transform.Find("PopUpForQuit").gameObject;
        popUpForReward = transform.Find("PopUpReward").gameObject;

        onlyOneItem = popUpForPurchase.transform.FindChild("PopUpFrame/OnlyOneItem").gameObject;
        coinsToUnlockText = onlyOneItem.transform.Find("OnlyOneItem2/MoneyContainer/CoinsToUnlockText").GetComponent<Text>();
        explanationText = onlyOneItem.transform.Find("OnlyOneItem2/Image/ItemText").GetComponent<Text>();


        basket = popUpForPurchase.transform.FindChild("PopUpFrame/Basket").gameObject;
        popUpTotalPrice = basket.transform.FindChild("PopUpTotalMoneyContainer/CoinsToUnlockText").GetComponent<Text>();

        isPopUpActive = false;
        // -1 marks no pending purchase and matches none of the documented types 0 to 3.
        instance.purchasedItemType = -1;
    }

    public void OnConfirmation()
    {
        if (instance.OnConfirmationClicked != null)
        {
            instance.OnConfirmationClicked(instance.purchasedItemType);
        }
    }

    public void CancelPopUp()
    {
        // An exception from any call is only logged, and the panels after the failing one stay
        // active.
        try
        {
            popUpForPurchase.SetActive(false);
            popUpNotEnoughFunds.SetActive(false);
            popUpForQuit.SetActive(false);
            popUpForReward.SetActive(false);
        }
        catch (Exception exc) { Debug.Log(exc); }
    }

    /// <summary>
    /// Spends the given coins and closes the pop-up.
    /// </summary>
    public void Checkout(int price)
    {
        // The balance is not checked again here; BuyAction shows the confirm panel only when
        // HasSufficientCoins passed for the same price.
        SaveManager.DecreaseCoins(price);

        Hide();

        // Cleared after the purchase, so a later confirmation without a new purchase passes -1,
        // which type-filtering handlers ignore.
        instance.purchasedItemType = -1;
    }

    public void BuyAction(int price, string item, int purchasedItemType)
    {
        instance.SetPurchasedItemType(purchasedItemType);
        menuSystem.PopUpMenu.Show(0.3f, TransitionDirection.Forward, null);
        isPopUpActive = true;

        if (SaveManager.HasSufficientCoins(price))
        {
            popUpForPurchase.SetActive(true);
            // This custom format adds a group separator and shows at least two digits: 30000
            // becomes 30,000 in an English culture, and 5 becomes 05.
            coinsToUnlockText.text = string.Format("{0:0,0}", price);
            explanationText.text = item;
        }
        else
        {
            popUpNotEnoughFunds.SetActive(true);
        }
    }

    private void SetPurchasedItemType(int purchasedItemType)
    {
        //3: basket
        if (purchasedItemType == 3)
        {
            instance.basket.SetActive(true);
            instance.onlyOneItem.SetActive(false);
        }
        else
        {
            instance.basket.SetActive(false);
            instance.onlyOneItem.SetActive(true);
        }

        instance.purchasedItemType = purchasedItemType;
    }

    public void SetVehicleNameForPopUp(string name)
    {
        basket.transform.Find("TopInfoContainer/VehicleContainer/HeaderText").GetComponent<Text>().text = name;
    }

    /// <summary>
    /// Sets the shopping cart text.
    /// </summary>
    public void SetShoppingBasketText(int[] itemPrices, int vehiclePrice, int totalPrice)
    {
        SetPurchasedItemType(3);
        menuSystem.PopUpMenu.Show(0.3f, TransitionDirection.Forward, null);

        isPopUpActive = true;
        // Only totalPrice is checked and displayed; it is not summed from the row prices.
        if (SaveManager.HasSufficientCoins(totalPrice))
        {
            popUpForPurchase.SetActive(true);
            Transform itemHolder = basket.transform.Find("TopInfoContainer").transform;

            //item
            if (vehiclePrice > 0)
            {
                // Child 0 of TopInfoContainer is the vehicle row; any row whose price is zero or
                // less is hidden.
                Transform item1 = itemHolder.GetChild(0);
                item1.Find("PriceText").GetComponent<Text>().text = string.Format("{0:0,0}", vehiclePrice);
                item1.gameObject.SetActive(true);
            }
            else
            {
                itemHolder.GetChild(0).gameObject.SetActive(false);
            }

            // Child i shows itemPrices[i - 1], so itemPrices needs at least childCount - 1
            // entries. With three children and itemPrices {0, 500}, child 1 is hidden and child 2
            // shows 500.
            for (int i = 1; i < itemHolder.childCount; i++)
            {
                if (itemPrices[i - 1] > 0)
                {
                    Transform item = itemHolder.GetChild(i);
                    item.Find("PriceText").GetComponent<Text>().text = string.Format("{0:0,0}", itemPrices[i - 1]);
                    item.gameObject.SetActive(true);
                }
                else
                {
                    itemHolder.GetChild(i).gameObject.SetActive(false);
                }
            }

            popUpTotalPrice.text = string.Format("{0:0,0}", totalPrice);
        }
        else
        {
            popUpNotEnoughFunds.SetActive(true);
        }
    }
}
