using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The experience lock over the level shown by LevelListManager (LevelInfoContainer/LockExperience):
/// while the player's experience level is below requiredLevel this object shows and the level's
/// choose/buy button (BottomMenu/ChooseOrBuyContainer) cannot be pressed.
/// </summary>
public class ExperienceLocker : MonoBehaviour
{
    public int requiredLevel;

    public void Lock_UnlockItem()
    {
        bool locked = GameManager.instance.ExperienceHolder.GetExperienceLevel() < requiredLevel;
        gameObject.SetActive(locked);
        transform.parent.parent.Find("BottomMenu/ChooseOrBuyContainer").GetComponent<Button>().interactable = !locked;
    }
}
