/*
 * Wraps each saved value in a typed getter and setter over ObscuredPrefs. Each key is a fixed
 * name, plus a caller-supplied name or index for per-item values. Nothing is cached: every getter
 * reads the store and every change writes straight back. Coin changes also refresh the top bar
 * when it is showing. A default passed to a getter applies only to keys never saved.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Every saved value of the game, kept through ObscuredPrefs. A value never saved reads as what a
/// first run needs: 0 / false for slots, unlocks, scores, coins and flags.
/// </summary>
public static class SaveManager
{
    // Fixed by callers that ask ObscuredPrefs.HasKey directly: GarnorexLogo and CustomizationForGame.
    const string LanguageKey = "LanguageOption";
    /// <summary>
    /// Appended to unlock keys, e.g. key "Vehicle01" is stored as "Vehicle01Unlocked".
    /// </summary>
    const string UnlockedSuffix = "Unlocked";

    #region Coins
    /// <summary>
    /// Read from the store on each access, so it reflects the last SetLong; a fresh install gives
    /// 0.
    /// </summary>
    public static long CoinCount
    {
        get { return ObscuredPrefs.GetLong("Coins"); }
    }

    public static bool HasSufficientCoins(int price)
    {
        // The int price widens to long; an exact balance is enough, e.g. 100 coins covers a price
        // of 100.
        return CoinCount >= price;
    }

    public static void AddCoinsWithoutAnimation(int amount)
    {
        // Read-modify-write with no clamp: a negative amount subtracts, so 40 plus -10 stores 30.
        // Pickups use this form during a run, leaving the top bar untouched.
        ObscuredPrefs.SetLong("Coins", CoinCount + amount);
    }

    /// <summary>Adds the coins and starts the top bar's count-up to the new total.</summary>
    public static void AddCoins(int amount)
    {
        // Saves before refreshing, so the count-up that follows reaches the new total.
        AddCoinsWithoutAnimation(amount);
        PlayCoinAnimationAndSetText_2();
    }

    public static void DecreaseCoins(int amount)
    {
        // Callers check HasSufficientCoins first; the subtraction itself has no floor, so 50 minus
        // 80 would store -30.
        ObscuredPrefs.SetLong("Coins", CoinCount - amount);
        PlayCoinAnimationAndSetText_2();
    }

    /// <summary>Counts the top bar up to the saved total; an inactive bar refreshes in OnEnable.</summary>
    public static void PlayCoinAnimationAndSetText_2()
    {
        // Unity's bool conversion is false for a missing or destroyed instance, so a scene without
        // the bar skips the refresh.
        TopMenuManager top = TopMenuManager.Instance;
        if (top && top.gameObject.activeInHierarchy)
            top.SetCoinText();
    }
    #endregion

    #region Customization and unlocks
    /// <summary>key is "VehicleNN" (upgrade levels) or "VehicleVisualNN" (chosen visual items).</summary>
    public static int GetCustomizationItem(string key, int slot)
    {
        // Key is the name, then "Customization-", then the slot: "Vehicle02" slot 3 reads
        // "Vehicle02Customization-3"; an unset slot gives 0.
        return ObscuredPrefs.GetInt(key + "Customization-" + slot);
    }

    public static void SaveCustomizationItem(string key, int slot, int value)
    {
        ObscuredPrefs.SetInt(key + "Customization-" + slot, value);
    }

    /// <summary>1 means unlocked.</summary>
    public static int GetUnlockValue(string key)
    {
        // A never-saved key reads 0, so everything starts locked until a 1 is saved.
        return ObscuredPrefs.GetInt(key + UnlockedSuffix);
    }

    public static void SaveUnlockValue(string key, int value)
    {
        ObscuredPrefs.SetInt(key + UnlockedSuffix, value);
    }
    #endregion

    #region Progress
    public static float GetGameModeScore(string gameMode)
    {
        // One best score per mode name, e.g. mode "X" uses "ScoreX"; a mode with none yet reads 0.
        return ObscuredPrefs.GetFloat("Score" + gameMode);
    }

    public static void SetGameModeScore(string gameMode, float score)
    {
        ObscuredPrefs.SetFloat("Score" + gameMode, score);
    }

    public static int GetTotalDistance(string levelName)
    {
        // Kept per level name; a level never played reads 0.
        return ObscuredPrefs.GetInt("TotalDistance" + levelName);
    }

    public static void SetTotalDistance(string levelName, int distance)
    {
        ObscuredPrefs.SetInt("TotalDistance" + levelName, distance);
    }

    public static float GetExperiencePoints()
    {
        return ObscuredPrefs.GetFloat("ExperiencePoints");
    }

    public static void SaveExperiencePoints(float points)
    {
        ObscuredPrefs.SetFloat("ExperiencePoints", points);
    }

    public static int GetLevelEndCount()
    {
        return ObscuredPrefs.GetInt("LevelEndCount");
    }

    public static void IncreaseLevelEndCount()
    {
        // Read, add one, write: from an unset key the first call stores 1.
        ObscuredPrefs.SetInt("LevelEndCount", GetLevelEndCount() + 1);
    }

    /// <summary>A carIndex (CustomizationForGame.carIndex), not a list position.</summary>
    public static int GetLastPlayedCar()
    {
        // Unset reads 0, so a first run picks carIndex 0.
        return ObscuredPrefs.GetInt("LastPlayedCar");
    }

    public static void SaveLastPlayedVehicle(int carIndex)
    {
        ObscuredPrefs.SetInt("LastPlayedCar", carIndex);
    }

    /// <summary>A position in the level list.</summary>
    public static int GetLastPlayedLevel()
    {
        // Unset reads 0, the first level in the list.
        return ObscuredPrefs.GetInt("LastPlayedLevel");
    }

    public static void SaveLastPlayedLevel(int levelIndex)
    {
        ObscuredPrefs.SetInt("LastPlayedLevel", levelIndex);
    }
    #endregion

    #region Daily bonus
    /// <summary>DateTime.ToBinary of the last claim; 0 (DateTime.MinValue) makes the bonus due.</summary>
    public static long GetDateTime()
    {
        return ObscuredPrefs.GetLong("DailyBonusDate");
    }

    public static void SetDateTime(long binary)
    {
        ObscuredPrefs.SetLong("DailyBonusDate", binary);
    }

    public static int GetBonusIndex()
    {
        // Position in the bonus sequence; 0 until a claim saves another.
        return ObscuredPrefs.GetInt("DailyBonusIndex");
    }

    public static void SetBonusIndex(int index)
    {
        ObscuredPrefs.SetInt("DailyBonusIndex", index);
    }
    #endregion

    #region Settings
    /// <summary>0 tilt, 1 steering wheel.</summary>
    public static int GetVehicleControlSetting()
    {
        // Unset reads 0, so new players start on tilt.
        return ObscuredPrefs.GetInt("VehicleControl");
    }

    public static void SaveVehicleControlSetting(int index)
    {
        ObscuredPrefs.SetInt("VehicleControl", index);
    }

    /// <summary>Sensitivity step; 6 is SettingsController's own default.</summary>
    public static int GetSteeringSetting()
    {
        // Passes 6 as the default so an unsaved setting matches SettingsController instead of
        // reading 0.
        return ObscuredPrefs.GetInt("SteeringSensitivity", 6);
    }

    public static void SaveSteeringSetting(int value)
    {
        ObscuredPrefs.SetInt("SteeringSensitivity", value);
    }

    /// <summary>Mixer levels in dB; 0 dB is full volume.</summary>
    public static float GetMusicVolume()
    {
        // Unset reads 0 dB, so music starts at full volume; the effects getter below works the
        // same way.
        return ObscuredPrefs.GetFloat("MusicVolume");
    }

    public static void SaveAudioMusicVolume(float dB)
    {
        ObscuredPrefs.SetFloat("MusicVolume", dB);
    }

    public static float GetAudioEffectVolume()
    {
        return ObscuredPrefs.GetFloat("EffectVolume");
    }

    public static void SaveAudioEffectVolume(float dB)
    {
        ObscuredPrefs.SetFloat("EffectVolume", dB);
    }

    /// <summary>Mirror camera 0 (left) or 1 (right/rear) on; off by default.</summary>
    public static bool GetCameraOption(int index)
    {
        // Keys are "CameraOption0" and "CameraOption1"; an unsaved one reads false.
        return ObscuredPrefs.GetBool("CameraOption" + index);
    }

    public static void SaveCameraOptions(int index, bool value)
    {
        ObscuredPrefs.SetBool("CameraOption" + index, value);
    }

    /// <summary>VehicleCameraControllerClass.ChangeCamera index; 0 is the main camera.</summary>
    public static int GetCameraSetting()
    {
        // Unset reads 0, the main camera.
        return ObscuredPrefs.GetInt("CameraSetting");
    }

    public static void SaveCameraSetting(int index)
    {
        ObscuredPrefs.SetInt("CameraSetting", index);
    }

    public static bool GetAutoSpeedOption()
    {
        // False until saved; PlayerControl reads it once in Start, so a change made mid-run does
        // not reach the current car.
        return ObscuredPrefs.GetBool("AutoSpeed");
    }

    public static void SaveAutoSpeedOption(bool value)
    {
        ObscuredPrefs.SetBool("AutoSpeed", value);
    }

    /// <summary>0 km/h, 1 mph.</summary>
    public static int GetSpeedometerSetting()
    {
        // Unset reads 0, so speeds show in km/h.
        return ObscuredPrefs.GetInt("Speedometer");
    }

    public static void SetSpeedometerSetting(int index)
    {
        ObscuredPrefs.SetInt("Speedometer", index);
    }

    /// <summary>A SettingsController.Languages name.</summary>
    public static string GetLanguageSetting()
    {
        // Reads "English" when no language was ever saved.
        return ObscuredPrefs.GetString(LanguageKey, "English");
    }

    public static void SetLanguageSetting(string language)
    {
        ObscuredPrefs.SetString(LanguageKey, language);
    }

    /// <summary>Defaults to the level the engine starts with, so a first run switches nothing.</summary>
    public static int GetQualitySetting()
    {
        // The default is read on each call, e.g. an engine at level 2 with nothing saved returns
        // 2.
        return ObscuredPrefs.GetInt("Quality", QualitySettings.GetQualityLevel());
    }

    public static void SaveQualitySetting(int index)
    {
        ObscuredPrefs.SetInt("Quality", index);
    }
    #endregion

    #region Flags and remote settings
    public static int GetJSONVersion()
    {
        return ObscuredPrefs.GetInt("JSONVersion");
    }

    public static void SaveJSONVersion(int version)
    {
        ObscuredPrefs.SetInt("JSONVersion", version);
    }

    public static bool GetRemoveAds()
    {
        return ObscuredPrefs.GetBool("RemoveAds");
    }

    public static bool GetRateUs()
    {
        // These social flags read false until their setter stores true.
        return ObscuredPrefs.GetBool("RateUs");
    }

    public static void SetRateUs(bool value)
    {
        ObscuredPrefs.SetBool("RateUs", value);
    }

    public static bool GetFacebookLike()
    {
        return ObscuredPrefs.GetBool("FacebookLike");
    }

    public static void SetFacebookLike(bool value)
    {
        ObscuredPrefs.SetBool("FacebookLike", value);
    }

    public static bool GetTwitterFollow()
    {
        return ObscuredPrefs.GetBool("TwitterFollow");
    }

    public static void SetTwitterFollow(bool value)
    {
        ObscuredPrefs.SetBool("TwitterFollow", value);
    }
    #endregion
}
