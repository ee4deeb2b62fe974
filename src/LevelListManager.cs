using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using I2.Loc;

/* Main menu script which controls all items under MainMenu_Racer scene.
 * Manges level selection.
 * 
 * Used by: MainMenu_Racer: LevelList 
*/
public class LevelListManager : MonoBehaviour
{
    private Image levelImage;                       //Current reference to the latest level image
    private Text levelNameText;                     //Current reference to the latest level name
    private Text levelHighestScoreText;             //Reference to the latest climax score text
    private Text levelHighestScoreTextTimeAttack;   //Reference to the latest time-attack score text   
    private Text levelHighestScoreTextTwoWay;       //Reference to the latest two-way score text  
    private Text rightSideButtonText;               //Reference to Pay - Play text

    private Level[] levelList;       //List of levels(Only for UI)
    private int levelIndexCur;       //Current index of levelList. Used by NextLevel and PrevLevel

    private Level level;             //Low level reference of current level (Same with levelList[levelIndexCur])

    private ItemLocker itemLocker;          //Reference of item locker script
    private ExperienceLocker experienceLock;    //Reference of experience locker script

    private void Awake()
    {
        //Items for only main menu
        if (SceneManager.GetActiveScene().name == "MainMenu_Racer")
        {
            itemLocker = transform.Find("LevelInfoContainer").GetComponent<ItemLocker>();
            levelImage = transform.Find("LevelInfoContainer/LevelImage").GetComponent<Image>();
            levelNameText = transform.Find("LevelInfoContainer/LevelContainer/LevelName").GetComponent<Text>();
            rightSideButtonText = transform.Find("BottomMenu/ChooseOrBuyContainer/Text").GetComponent<Text>();
            experienceLock = transform.Find("LevelInfoContainer/LockExperience").GetComponent<ExperienceLocker>();
        }
    }

    private void Start()
    {
        //At creating time, set the levels
        if (SceneManager.GetActiveScene().name == "MainMenu_Racer")
        {
            // Levels are taken in hierarchy order under LevelList, and the saved last-played index
            // points into that order. Reordering the children changes which level is restored.
            levelList = transform.Find("LevelList").GetComponentsInChildren<Level>();
            levelIndexCur = SaveManager.GetLastPlayedLevel();
            InitLevelDetails();
            // The shared pop-up reports every confirmation here with its purchased item type. Only
            // type 1 is treated as a level purchase.
            PopUpMenu.instance.OnConfirmationClicked += CheckoutLevelPurchase;
        }
    }

    private void OnEnable()
    {
        // OnEnable can run before Start has picked a level. Later enables refresh the button,
        // because unlock state may have changed while the menu was hidden.
        if (level != null)
        {
            SetRightSideButtonText(isLevelUnlocked());
        }
    }

    //UI button event
    public void NextLevel()
    {
        SoundManager.PlaySfx(SoundManager.buttonPressedAudio);

        //Min max control
        if (levelIndexCur < (levelList.Length - 1))
        {
            levelIndexCur += 1;
        }
        else
        {
            levelIndexCur = 0;
        }
        InitLevelDetails();
    }

    //UI button event
    public void PrevLevel()
    {
        SoundManager.PlaySfx(SoundManager.buttonPressedAudio);

        //Min max control
        if (levelIndexCur > 0)
        {
            levelIndexCur -= 1;
        }
        else
        {
            levelIndexCur = (levelList.Length - 1);
        }
        InitLevelDetails();
    }

    //Level details control
    private void InitLevelDetails()
    {
        level = levelList[levelIndexCur];
        levelImage.sprite = level.levelImageSprite;
        levelNameText.text = level.GetLevelName();

        // This holds the display name. ChooseOrBuyLevel replaces it with the object's transform
        // name when the level is played.
        GameManager.LevelName = level.GetLevelName();

        itemLocker.SetCoinsToUnlock(level.levelPrice);
        // requiredLevel must be set before Lock_UnlockItem so the lock is evaluated against this
        // level.
        experienceLock.requiredLevel = level.experienceUnlockLevel;
        // Basically, the method throuhg which ExperienceLocker locks and unlocks items/levels
        experienceLock.Lock_UnlockItem();

        ShowItemLock(isLevelUnlocked());
        SetRightSideButtonText(isLevelUnlocked());
    }

    public void CheckoutLevelPurchase(int menuType)
    {
        // 1 matches the purchasedItemType passed by ChooseOrBuyLevel.
        if (menuType == 1)
        {
            // Checkout spends the coins and hides the pop-up before the unlock is saved.
            PopUpMenu.instance.Checkout(level.levelPrice);
            UnlockLevel();
            SetRightSideButtonText(isLevelUnlocked());

            // The analytics delegate may be unassigned.
            if (GarnorexAnalytics.Instance.LogSpendVirtualCurrency != null)
            {
                GarnorexAnalytics.Instance.LogSpendVirtualCurrency(
                    "Level Purchase", level.name, "-",
                    "Coins", level.levelPrice);
            }            
        }
    }

    private void UnlockLevel()
    {
        //1: level unlocked
        SaveManager.SaveUnlockValue(level.transform.name, 1);
        ShowItemLock(false);
    }

    private void ShowItemLock(bool condition)
    {
        itemLocker.ActivateTheLockItem(condition);
    }

    private void SetRightSideButtonText(bool condition)
    {
        if (condition)
            rightSideButtonText.text = ScriptLocalization.Get("Buy");
        else
            rightSideButtonText.text = ScriptLocalization.Get("Next");
    }

    /// <summary>
    /// Returns true while the level is still locked; only a stored value of 1 gives false. True
    /// shows the lock and "Buy", false shows "Next" and lets the level be played.
    /// </summary>
    private bool isLevelUnlocked()
    {
        //1: unlocked
        if (SaveManager.GetUnlockValue(level.transform.name) == 1)
            return false;

        return true;
    }
    //Control of right side button. Can be pay, or play.
    public void ChooseOrBuyLevel()
    {
        SoundManager.PlaySfx(SoundManager.buttonPressedAudio);

        //Play level
        if (!isLevelUnlocked())
        {
            // Stores the object's name, not the localized display name set in InitLevelDetails.
            GameManager.LevelName = level.transform.name;
            SaveManager.SaveLastPlayedLevel(levelIndexCur);
            GameManager.MenuManager.OnShowGameModeMenuPressed();
        }
        else
        {
            //buy the level
            PopUpMenu.instance.BuyAction(
                price: level.levelPrice,
                item: ScriptLocalization.Get("Level") + " " + string.Format("{0:D2}", levelIndexCur + 1),
                purchasedItemType: 1);
        }
    }
}
