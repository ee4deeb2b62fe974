/*
 * Holds a level's ID, price, sprite and unlock experience level, and in Awake builds its display
 * name from the localized "Level" term plus the two-digit ID, e.g. 3 gives "03".
 */
using I2.Loc;
using UnityEngine;

public class Level : MonoBehaviour
{
    public int levelID;
    private string levelName;
    public int levelPrice;
    public Sprite levelImageSprite;
    public int experienceUnlockLevel;

    public string GetLevelName()
    {
        return levelName;
    }

    void Awake()
    {
        levelName = ScriptLocalization.Get("Level") + string.Format("{0:D2}", levelID);
    }
}
