/*
 * Fills the store's four consumable price labels, their coin reward labels and one non-consumable
 * price label from arrays that callers supply. It also toggles the remove-ads item and the restore
 * button. The Text lookups happen in Awake, and each setter repeats its lookup when its array is
 * still null.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreMenu : MenuScreen {

    Text[] productPrices;
    Text[] productRewards;
    Text[] productPricesNonConsumable;    

    Text availableFunds;

    protected override void Awake()
    {
        base.Awake();

        // There are four fixed item paths, and each reward label is found relative to its price
        // label's parent.
        productPrices = new Text[4];
        productPrices[0] = transform.Find("ScrollRectPaid/ContentPanel/InAppItem0/FreeText").GetComponent<Text>();
        productPrices[1] = transform.Find("ScrollRectPaid/ContentPanel/InAppItem1/FreeText").GetComponent<Text>();
        productPrices[2] = transform.Find("ScrollRectPaid/ContentPanel/InAppItem2/FreeText").GetComponent<Text>();
        productPrices[3] = transform.Find("ScrollRectPaid/ContentPanel/InAppItem3/FreeText").GetComponent<Text>();

        productRewards = new Text[4];
        for(int i = 0; i < productPrices.Length; i++)
        {
            productRewards[i] = productPrices[i].transform.parent.Find("ImageAndCoinText/TextAndCoinIcon/CoinValueText").GetComponent<Text>();
        }
        
        productPricesNonConsumable = new Text[1];
        productPricesNonConsumable[0] = transform.Find("ScrollRectPaid/ContentPanel/InAppItem4/FreeText").GetComponent<Text>();

        // The remove-ads item shows only when ads have not been removed and the remote data
        // enables it.
        NonConsumableSetActive(0, (!SaveManager.GetRemoveAds() && GarnorexJSONReader.Instance.GarnorexDataConverter.RemoveAdsEnabler));
        // Restore is shown only on iPhone or macOS players, and only when remove-ads is enabled
        // remotely.
        RestorePurchasesSetActive(GarnorexJSONReader.Instance.GarnorexDataConverter.RemoveAdsEnabler && (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer));
    }

    private void RestorePurchasesSetActive(bool condition)
    {
        transform.Find("BottomMenu/RestoreButton").gameObject.SetActive(condition);
    }


    public void SetProductRewards(int[] rewards)
    {
        // Rebuilds the reward labels only if the price labels exist but the reward labels do not.
        if (productPrices != null && productRewards == null)
        {
            productRewards = new Text[4];
            for (int i = 0; i < productPrices.Length; i++)
            {
                productRewards[i] = productPrices[i].transform.parent.Find("ImageAndCoinText/TextAndCoinIcon/CoinValueText").GetComponent<Text>();
            }
        }

        
        // rewards may be longer than four, and then only the first four are used, formatted with
        // grouping and no decimals, so 12000 shows as 12,000 in an English culture.
        if (productRewards != null && rewards != null && productRewards.Length <= rewards.Length)
        {
            for (int i = 0; i < productRewards.Length; i++)
            {
                productRewards[i].text = string.Format("{0:n0}", rewards[i]);
            }
        }
        else
            Debug.Log("Set Product Prices FAIL. Array sizes not equal.");
    }

    public void SetProductPrices(string[] productPricesStr)
    {
        if (productPrices == null)
        {
            productPrices = new Text[4];
            productPrices[0] = transform.Find("ScrollRectPaid/ContentPanel/InAppItem0/FreeText").GetComponent<Text>();
            productPrices[1] = transform.Find("ScrollRectPaid/ContentPanel/InAppItem1/FreeText").GetComponent<Text>();
            productPrices[2] = transform.Find("ScrollRectPaid/ContentPanel/InAppItem2/FreeText").GetComponent<Text>();
            productPrices[3] = transform.Find("ScrollRectPaid/ContentPanel/InAppItem3/FreeText").GetComponent<Text>();
        }

        // A shorter string array is rejected with a log, and extra entries are ignored; the
        // strings are shown as given.
        if (productPrices.Length <= productPricesStr.Length)
        {
            for (int i = 0; i < productPrices.Length; i++)
            {
                productPrices[i].text = productPricesStr[i];
            }

        }
        else
            Debug.Log("Set Product Prices FAIL. Array sizes not equal.");
    }

    public void SetProductPricesNonConsumable(string[] productPricesStr)
    {
        if (productPricesNonConsumable == null)
        {
            productPricesNonConsumable = new Text[1];
            productPricesNonConsumable[0] = transform.Find("ScrollRectPaid/ContentPanel/InAppItem4/FreeText").GetComponent<Text>();
        }

        if (productPricesNonConsumable.Length <= productPricesStr.Length)
        {
            for (int i = 0; i < productPricesNonConsumable.Length; i++)
            {
                productPricesNonConsumable[i].text = productPricesStr[i];
            }

        }
        else
            Debug.Log("Set Product Prices FAIL. Array sizes not equal.");
    }




    /// <summary>
    /// Hides or shows the whole item row, which is the parent of its price label; id indexes a
    /// one-element array, so only 0 is valid.
    /// </summary>
    public void NonConsumableSetActive(int id, bool condition)
    {
        productPricesNonConsumable[id].transform.parent.gameObject.SetActive(condition);
    }

    /// <summary>
    /// Hides with a fixed 0.3 fade, the Back direction and no callback.
    /// </summary>
    public void Hide()
    {
        base.Hide(0.3f, TransitionDirection.Back, null);
    }
}
