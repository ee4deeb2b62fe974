/*
 * Shows or hides an item's LockSign child, writes its unlock price, and reports whether the sign
 * itself is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemLocker : MonoBehaviour
{
    private GameObject itemLock;

    void Awake()
    {
        itemLock = transform.Find("LockSign").gameObject;
    }

    public void SetCoinsToUnlock(int price)
    {
        // Example: 12500 shows as "12,500" with a comma separator, and 5 shows as "05".
        itemLock.transform.Find("LockMoney/CoinsToUnlock").GetComponent<Text>().text = string.Format("{0:0,0}", price);
    }

    public void ActivateTheLockItem(bool condition)
    {
        itemLock.SetActive(condition);
    }

    public bool IsLockActive()
    {
        return itemLock.activeSelf;
    }
}
