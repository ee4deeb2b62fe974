// One test per menu job (J1-J13): the player's clicks on the booted menu scene, checked on the screen and the save.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuJobTests : GameTest
{
    const string Main = "MainCanvas/MainMenu/", Pop = "MainCanvas/PopUpMenu/", Coins = "MainCanvas/TopMenu/TopRightMenu/GoToInAppButton/MoneyContainer/CoinText";
    const string Daily = "MainCanvas/DailyBonusMenu/ScrollRect/ContentPanel/", Free = "MainCanvas/DailyBonusMenu/ScrollRectFree/ContentPanel/";
    /// <summary>
    /// Engine_ carries an underscore because a member named Engine would hide the
    /// UnityEngine.Engine type inside this class, which these tests reach by its full name.
    /// </summary>
    const string Confirm = Pop + "PopUpPurchase/PopUpFrame/ConfirmButton", Engine_ = "MainCanvas/EngineCustomizationMenu/VehicleCustomization/";
    const string Visual = "MainCanvas/VisualCustomizationMenu/", Items = Visual + "CustomizationScrollRectangle/CustomizationElementContainer/";

    /// <summary>From the main menu: today's bonus, the two social offers and two videos give 10,000 coins.</summary>
    static readonly string[] GetCoins =
    {
        "click " + Main + "DailyBonusButton", "wait 1.5", "click " + Daily + "NewBonusses/Day2",
        "click " + Free + "LikeUsOnFacebook", "click " + Free + "TwitterFollow",
        "click " + Free + "WatchVideo", "wait 1", "click " + Free + "WatchVideo", "wait 1",
        "click MainCanvas/DailyBonusMenu/BackButton", "wait 1.5",
    };

    static bool Active(string path) { return UnityEngine.Engine.FindPath(path).activeInHierarchy; }

    public override void Dispose()
    {
        // The base runs first so that the temporary prefs file is deleted even when the error
        // check below fails the test.
        base.Dispose();
        Assert.Empty(UnityEngine.Engine.Errors);   // no script threw on the way
    }

    [Fact]
    public void J1_SplashPicksSystemLanguageOnceThenLoadsMenu()
    {
        // The waits add up to the 6 seconds that Boot waits: at 1.5 s the fader is clear, at 3.5 s
        // the splash is still up and fading out with its loading text, and at 6 s the menu scene
        // is loaded.
        GameHost.Boot(Prefs, SystemLanguage.Turkish);
        Do("wait 1.5");
        Assert.Equal(0f, Find<UnityEngine.UI.Image>("GarnorexLogo/Fader").color.a);   // faded in
        Assert.Null(TextAt("GarnorexLogo/LoadingText"));
        Do("wait 2");
        Assert.InRange(Find<UnityEngine.UI.Image>("GarnorexLogo/Fader").color.a, 0.1f, 0.9f);   // fading out
        Assert.StartsWith("scene Splash", Screen);
        Assert.Equal("Loading...", TextAt("GarnorexLogo/LoadingText"));
        Do("wait 2.5");
        Assert.StartsWith("scene MainMenu_Racer", Screen);
        Assert.Equal("Satın Al", TextAt(Main + "BottomMenuBar/ChooseOrBuyContainer/Text"));
        // A second boot on the same prefs with English as the system language still shows Turkish,
        // because the first boot saved the language it picked.
        Boot(SystemLanguage.English);
        Assert.Equal("Satın Al", TextAt(Main + "BottomMenuBar/ChooseOrBuyContainer/Text"));
        Assert.Equal("Turkish", SaveManager.GetLanguageSetting());
    }

    [Fact]
    public void J2_NavigationBackAndQuit()
    {
        Boot();
        Do("click " + Main + "SettingsButton", "wait 1.5");
        Assert.Equal("Back", TextAt("MainCanvas/SettingsMenu/BackButton/Text"));
        // A null text means the path is not on the screen, so the main menu's own buttons are
        // hidden while settings are open.
        Assert.Null(TextAt(Main + "SettingsButton/Text"));
        Do("click MainCanvas/SettingsMenu/BackButton", "wait 1.5");
        Assert.Null(TextAt("MainCanvas/SettingsMenu/BackButton/Text"));
        Do("click " + Main + "BackButton", "wait 1");
        Assert.Equal("Quit the game?", TextAt(Pop + "PopUpForQuit/Text"));
        Do("click " + Pop + "PopUpForQuit/NoButton", "wait 1");
        Assert.Null(TextAt(Pop + "PopUpForQuit/Text"));
        Do("click " + Main + "BackButton", "wait 1");
        // Do returns what the host printed, so the quit is checked by that output and not by the
        // screen.
        Assert.Equal("the game quit", Do("click " + Pop + "PopUpForQuit/YesButton"));
    }

    [Fact]
    public void J3_BrowseCarsWrapsShowsLocksAndTurns()
    {
        Boot();
        // The first car is free, so its price reads 00, and its customization buttons stay hidden
        // until it is owned.
        Assert.Equal("00", TextAt(Main + "LockSign/LockMoney/CoinsToUnlock"));
        Assert.Null(TextAt(Main + "BottomMenuBar/VisualCustomizationContainer/VisualCustomizationButton/Text"));
        Assert.Null(TextAt(Main + "BottomMenuBar/EngineCustomizationContainer/EngineCustomizationButton/Text"));
        Do("click " + Main + "RightArrow");
        Assert.Equal("5,000", TextAt(Main + "LockSign/LockMoney/CoinsToUnlock"));
        Do("click " + Main + "RightArrow");
        Assert.Equal("25,000", TextAt(Main + "LockSign/LockMoney/CoinsToUnlock"));
        // A third right click comes back to the first car, and left from there wraps to the last,
        // so the list runs 00, 5,000, 25,000 in a loop.
        Do("click " + Main + "RightArrow");
        Assert.Equal("00", TextAt(Main + "LockSign/LockMoney/CoinsToUnlock"));
        Do("click " + Main + "LeftArrow");
        Assert.Equal("25,000", TextAt(Main + "LockSign/LockMoney/CoinsToUnlock"));

        Transform turntable = Find<Transform>("Vehicle3DList");
        Do("touch 960 540 Began");
        float held = turntable.eulerAngles.y;
        // A second Began on the same spot must not turn the turntable, so the angle held after the
        // first touch stays.
        Do("touch 960 540 Began");
        Assert.Equal(held, turntable.eulerAngles.y);
        // Each frame's drag turns it once, by 40 * 0.5 * 2 degrees (and the idle spin), whatever the physics steps.
        for (int i = 0; i < 2; i++)
        {
            float before = turntable.eulerAngles.y;
            Do("touch 960 540 Moved 40 0");
            // Mathf.Repeat folds the difference into 0 to 360 so that crossing 0 still counts: a
            // turn from 10 to 330 degrees gives Repeat(-320, 360) = 40.
            Assert.InRange(Mathf.Repeat(before - turntable.eulerAngles.y, 360), 39.9f, 41f);
        }
        float dragged = turntable.eulerAngles.y;
        // With the finger lifted, the idle spin alone keeps turning it during the half second.
        Do("touch none", "wait 0.5");
        Assert.NotEqual(dragged, turntable.eulerAngles.y);
    }

    [Fact]
    public void J4_BuyCarSpendsCoinsOrWarns()
    {
        Boot();
        Do(GetCoins);
        // GetCoins leaves 10,000 coins (bonus 2,000, two social offers and two videos at 2,000
        // each); the second car takes 5,000 of them, and the 5,000 left are short of the third
        // car's 25,000, which brings the warning.
        Do("click " + Main + "RightArrow", "click " + Main + "BottomMenuBar/ChooseOrBuyContainer", "wait 1");
        Assert.Equal("5,000", TextAt(Pop + "PopUpPurchase/PopUpFrame/OnlyOneItem/OnlyOneItem2/MoneyContainer/CoinsToUnlockText"));
        Assert.Equal("Car 02", TextAt(Pop + "PopUpPurchase/PopUpFrame/OnlyOneItem/OnlyOneItem2/Image/ItemText"));
        Do("click " + Confirm, "wait 1");
        Assert.Equal("Next", TextAt(Main + "BottomMenuBar/ChooseOrBuyContainer/Text"));
        Assert.Equal("5,000", TextAt(Coins));
        Do("click " + Main + "RightArrow", "click " + Main + "BottomMenuBar/ChooseOrBuyContainer", "wait 1");
        Assert.Equal("Not enough coins", TextAt(Pop + "PopUpInsufficientCoins/Text"));
        Do("click " + Pop + "PopUpInsufficientCoins/OkButton", "wait 1");
        Assert.Null(TextAt(Pop + "PopUpInsufficientCoins/Text"));
        // The warning spends nothing, and only the second car, saved as Vehicle04, is unlocked;
        // the third, Vehicle11, stays at 0.
        Assert.Equal(5000, SaveManager.CoinCount);
        Assert.Equal(1, SaveManager.GetUnlockValue("Vehicle04"));
        Assert.Equal(0, SaveManager.GetUnlockValue("Vehicle11"));
    }

    [Fact]
    public void J5_EngineUpgradeFillsBarsAndMainMenuFollows()
    {
        Boot();
        Do(GetCoins);
        // The first four Own commands buy the free car and stay on the main menu, where its
        // customization buttons now show.
        Do(Own.Take(4).ToArray());
        Do("click " + Main + "BottomMenuBar/EngineCustomizationContainer/EngineCustomizationButton", "wait 1.5");
        Assert.Equal("1000", TextAt(Engine_ + "TopSpeed/MoneyContainer/CoinText"));
        Assert.DoesNotContain(Engine_ + "TopSpeed/Bar/Bar1/Full [x]", Screen);
        // The first top-speed step costs 1000, so 10,000 - 1,000 leaves 9,000, and the next step's
        // price rises to 1250.
        Do("click " + Engine_ + "TopSpeed/IncreaseButton", "wait 1", "click " + Confirm, "wait 1");
        Assert.Contains(Engine_ + "TopSpeed/Bar/Bar1/Full [x]", Screen);
        Assert.Equal("1250", TextAt(Engine_ + "TopSpeed/MoneyContainer/CoinText"));
        Assert.Equal("9,000", TextAt(Coins));
        Do("click MainCanvas/EngineCustomizationMenu/BackButton", "wait 1.5");
        // Back on the main menu, its own bars show the bought step for top speed only.
        Assert.Contains(Main + "VehicleCustomization/TopSpeed/Bar/Bar1/Full [x]", Screen);
        Assert.DoesNotContain(Main + "VehicleCustomization/Acceleration/Bar/Bar1/Full [x]", Screen);
        Assert.Equal(1, SaveManager.GetCustomizationItem("Vehicle00", 0));
    }

    [Fact]
    public void J6_VisualCustomizationBasketBuyAndLeaveWithoutSaving()
    {
        Boot();
        Do(GetCoins);
        Do(Own.Take(4).ToArray());
        Renderer body = Find<Renderer>("Vehicle3DList/3DVehicles/Car00/Visuals/Body/Shell");
        Color saved = body.materials[0].color;
        Do("click " + Main + "BottomMenuBar/VisualCustomizationContainer/VisualCustomizationButton", "wait 1.5");
        Assert.Equal(-4f, Find<Transform>("Main Camera").position.z, 2);   // the paint tab's camera point
        Assert.Equal("Save", TextAt(Visual + "BottomMenu/ChooseOrBuyButtonContainer/ChooseOrBuyButtonText"));
        // Item02 on the paint tab and Item01 on the rim tab fill the cart before anything is paid,
        // 1,000 + 800 = 1,800, and the button turns from Save to Buy.
        Do("click " + Items + "Item02", "click " + Visual + "ButtonHolder/RimButton", "click " + Items + "Item01", "wait 1.2");
        Assert.Equal((Color)new Color32(240, 240, 240, 255), body.materials[0].color);
        Assert.Equal("1,800", TextAt(Visual + "ShoppingCart/Price"));
        Assert.Equal("Buy", TextAt(Visual + "BottomMenu/ChooseOrBuyButtonContainer/ChooseOrBuyButtonText"));
        Do("click " + Visual + "BottomMenu/ChooseOrBuyButtonContainer", "wait 1");
        Assert.Equal("1,000", TextAt(Pop + "PopUpPurchase/PopUpFrame/Basket/TopInfoContainer/Paint/PriceText"));
        Assert.Equal("800", TextAt(Pop + "PopUpPurchase/PopUpFrame/Basket/TopInfoContainer/Rim/PriceText"));
        // Confirming pays 1,800 of the 10,000, leaving 8,200, and empties the cart.
        Do("click " + Confirm, "wait 1");
        Assert.Equal("0", TextAt(Visual + "ShoppingCart/Price"));
        Assert.Equal("Save", TextAt(Visual + "BottomMenu/ChooseOrBuyButtonContainer/ChooseOrBuyButtonText"));
        Assert.Equal("8,200", TextAt(Coins));
        Assert.Equal(2, SaveManager.GetCustomizationItem("VehicleVisual00", 0));

        // A paint that is picked but not bought is shown and then undone on leaving: the body goes
        // back to the bought colour, not to the one from before the visit, and the save is
        // unchanged.
        Do("click " + Visual + "ButtonHolder/PaintButton", "click " + Items + "Item04", "wait 1.2");
        Assert.NotEqual(body.materials[0].color, (Color)new Color32(240, 240, 240, 255));
        Do("click " + Visual + "BackButton", "wait 1.5");
        // -6 is the main menu's camera point, against -4 on the paint tab.
        Assert.Equal(-6f, Find<Transform>("Main Camera").position.z, 2);
        Assert.Equal((Color)new Color32(240, 240, 240, 255), body.materials[0].color);
        Assert.NotEqual(saved, body.materials[0].color);
        Assert.Equal(2, SaveManager.GetCustomizationItem("VehicleVisual00", 0));
    }

    [Fact]
    public void J7_ChooseLevelWithCoinAndExperienceLocks()
    {
        Boot();
        Do(GetCoins);
        Do(Own.Take(6).ToArray());   // car bought, level screen open
        // Two right clicks from the first level reach Level03, which needs experience rather than
        // coins, so its buy button is disabled.
        Do("click MainCanvas/LevelMenu/RightArrow", "click MainCanvas/LevelMenu/RightArrow");
        Assert.Equal("Level03", TextAt("MainCanvas/LevelMenu/LevelInfoContainer/LevelContainer/LevelName"));
        Assert.Equal("Experience level needed", TextAt("MainCanvas/LevelMenu/LevelInfoContainer/LockExperience/Text"));
        Assert.Contains("MainCanvas/LevelMenu/BottomMenu/ChooseOrBuyContainer [disabled]", Screen);
        Do("click MainCanvas/LevelMenu/LeftArrow");
        Assert.Equal("Level02", TextAt("MainCanvas/LevelMenu/LevelInfoContainer/LevelContainer/LevelName"));
        Assert.Equal("2,000", TextAt("MainCanvas/LevelMenu/LevelInfoContainer/LockSign/LockMoney/CoinsToUnlock"));
        Assert.Null(TextAt("MainCanvas/LevelMenu/LevelInfoContainer/LockExperience/Text"));
        // Level02 costs 2,000 and has no experience lock; buying it leaves 10,000 - 2,000 = 8,000
        // and removes the shown price.
        Do("click MainCanvas/LevelMenu/BottomMenu/ChooseOrBuyContainer", "wait 1", "click " + Confirm, "wait 1");
        Assert.Null(TextAt("MainCanvas/LevelMenu/LevelInfoContainer/LockSign/LockMoney/CoinsToUnlock"));
        Assert.Equal("8,000", TextAt(Coins));
        // Choosing the bought level opens the game-mode screen, and Play there loads the Desert
        // scene for it.
        Do("click MainCanvas/LevelMenu/BottomMenu/ChooseOrBuyContainer", "wait 1.5",
           "click MainCanvas/GameModeMenu/BottomMenu/PlayButton", "wait 1");
        Assert.StartsWith("scene Desert", Screen);
    }

    [Fact]
    public void J8_GameModeShowsBestScoresAndStartsLevel()
    {
        // Resets the engine onto this test's prefs file so that the score written next is already
        // in the save when the game boots and reads it.
        UnityEngine.Engine.Reset(Prefs);
        SaveManager.SetGameModeScore("TwoWay", 12345f);
        Boot();
        Do(Own);
        string modes = "MainCanvas/GameModeMenu/GameModesToggleGroup/";
        Assert.Contains(modes + "OneWayToggle/Background/Checkmark [x]", Screen);
        // The stored 12345 shows comma-grouped, while a mode with no score shows 00.
        Assert.Equal("12,345", TextAt(modes + "TwoWayToggle/Score/HighestScore"));
        Assert.Equal("00", TextAt(modes + "OneWayToggle/Score/HighestScore"));
        Do("click " + modes + "TwoWayToggle");
        Assert.Contains(modes + "TwoWayToggle/Background/Checkmark [x]", Screen);
        Assert.DoesNotContain(modes + "OneWayToggle/Background/Checkmark [x]", Screen);
        // No wait follows this click, so the loading screen is caught before the scene changes.
        Do("click MainCanvas/GameModeMenu/BottomMenu/PlayButton");
        Assert.Equal("Loading...", TextAt("MainCanvas/LoadingScreen/LoadingText"));   // the level loads a frame later
        Do("wait 2");
        Assert.StartsWith("scene Highway", Screen);
        Assert.Equal(GameManager.GameMode.TwoWay, GameManager.gameMode);
        Assert.NotNull(TextAt("MainCanvas/HudMenu/GameModeDependant/TwoWay/ScorePanel/ScoreText"));
    }

    [Fact]
    public void J9_SettingsSavedAndKeptAfterRestart()
    {
        string s = "MainCanvas/SettingsMenu/";
        Boot();
        Assert.Contains("music: GameIntro", Screen);   // the volume acts on the menu's intro loop
        // Each set line puts a slider or dropdown at the given value, and each click toggles one
        // box; after the reboot, the clicked LeftMirror boxes read unchecked.
        Do("click " + Main + "SettingsButton", "wait 1.5",
           "set " + s + "Audio/AudioSettings/MusicSlider -10", "set " + s + "Audio/AudioSettings/SoundFXSlider -20",
           "set " + s + "Control/ControlLayout/SteeringSensivitySlider 8", "set " + s + "Speedometer/SpeedometerDropdown 1",
           "set " + s + "Language/LanguageDropdown 1", "set " + s + "Quality/MainQualitySettings 4",
           "click " + s + "Control/ControlLayout/ControlSettings/SteeringContToggle",
           "click " + s + "Control/ControlLayout/ControlSettings/AutoSpeedSettings/LeftMirror",
           "click " + s + "Quality/QualitySettings/LeftMirror", "click " + s + "BackButton", "wait 1.5");
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        // Rebooting on the same prefs shows that each setting was saved: dropdown index 1 comes
        // back as Turkish, speedometer 1 as mph and quality 4 as Beautiful.
        Boot();
        Assert.Equal("Satın Al", TextAt(Main + "BottomMenuBar/ChooseOrBuyContainer/Text"));
        Do("click " + Main + "SettingsButton", "wait 1.5");
        Assert.Contains(s + "Audio/AudioSettings/MusicSlider = -10", Screen);
        Assert.Contains(s + "Audio/AudioSettings/SoundFXSlider = -20", Screen);
        Assert.Equal(-20f, SaveManager.GetAudioEffectVolume());   // the slider's level; below -18 dB the mixer gets it scaled by 4
        Assert.Contains(s + "Control/ControlLayout/SteeringSensivitySlider = 8", Screen);
        Assert.Contains(s + "Speedometer/SpeedometerDropdown = mph", Screen);
        Assert.Contains(s + "Language/LanguageDropdown = Turkish", Screen);
        Assert.Contains(s + "Quality/MainQualitySettings = Beautiful", Screen);
        Assert.Contains(s + "Control/ControlLayout/ControlSettings/SteeringContToggle/CheckImage [x]", Screen);
        Assert.DoesNotContain(s + "Control/ControlLayout/ControlSettings/TiltContToggle/CheckImage [x]", Screen);
        Assert.DoesNotContain(s + "Control/ControlLayout/ControlSettings/AutoSpeedSettings/LeftMirror/Background/Checkmark [x]", Screen);
        Assert.DoesNotContain(s + "Quality/QualitySettings/LeftMirror/Background/Checkmark [x]", Screen);
        Assert.Contains(s + "Quality/QualitySettings/RightMirror/Background/Checkmark [x]", Screen);
        Assert.True(SaveManager.GetAutoSpeedOption() && SaveManager.GetCameraOption(0) && !SaveManager.GetCameraOption(1));
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Do("click " + s + "BackButton", "wait 1.5");
        Do(Own);
        Do("click MainCanvas/GameModeMenu/BottomMenu/PlayButton", "wait 5");   // no throttle: auto speed drives
        // The saved unit reaches the race HUD, and the race swaps the menu's intro loop for its
        // own music.
        Assert.Equal("mph", TextAt("MainCanvas/HudMenu/SpeedPanel/SpeedUnitText"));
        Assert.Contains("music: GameMusic2", Screen);
        Assert.True(int.Parse(TextAt("MainCanvas/HudMenu/SpeedPanel/SpeedText")) > 0);
    }

    [Fact]
    public void J10_DailyBonusClaimStartsCountdown()
    {
        Boot();
        Do("click " + Main + "DailyBonusButton", "wait 1.5");
        // Before any claim, the first new-bonus slot, Day2, is labelled Day 1 and pays 2000, Day6
        // pays 32000, and no old bonus is listed.
        Assert.Equal("2000", TextAt(Daily + "NewBonusses/Day2/ImageAndCoinText/TextAndCoinIcon/CoinValueText"));
        Assert.Equal("Day 1", TextAt(Daily + "NewBonusses/Day2/DayNumber"));
        Assert.Equal("32000", TextAt(Daily + "NewBonusses/Day6/ImageAndCoinText/TextAndCoinIcon/CoinValueText"));
        Assert.Null(TextAt(Daily + "OldBonusses/Day1/DayNumber"));
        Do("click " + Daily + "NewBonusses/Day2", "wait 1");
        // Claiming disables the slot and starts a 24-hour countdown, read a few seconds in as
        // 23:59:5x; the claimed day moves to the old list, the slot is relabelled Day 2, and the
        // bonus index becomes 1.
        Assert.Contains(Daily + "NewBonusses/Day2 [disabled]", Screen);
        Assert.StartsWith("23:59:5", TextAt(Daily + "NewBonusses/Day2/RemainingTime"));
        Assert.Equal("Claimed", TextAt(Daily + "OldBonusses/Day1/CheckImage"));
        Assert.Equal("Day 2", TextAt(Daily + "NewBonusses/Day2/DayNumber"));
        Assert.Equal("2,000", TextAt(Coins));
        Assert.Equal(1, SaveManager.GetBonusIndex());
    }

    [Fact]
    public void J11_FreeCoinsPayOnceAndHide()
    {
        Boot();
        Do("click " + Main + "DailyBonusButton", "wait 1.5");
        string opened = Do("click " + Free + "LikeUsOnFacebook", "wait 2");
        // The like offer prints two opened lines, pays 2,000 and then hides.
        Assert.Equal(2, opened.Split('\n').Count(l => l.StartsWith("opened ")));
        Assert.Null(TextAt(Free + "LikeUsOnFacebook/Text"));
        Assert.Equal("2,000", TextAt(Coins));
        Do("click " + Free + "TwitterFollow", "wait 1");
        Assert.Null(TextAt(Free + "TwitterFollow/Text"));
        // The follow offer also pays 2,000 and one video 2,000 more, giving 6,000; unlike the
        // social offers, the video button stays.
        Do("click " + Free + "WatchVideo", "wait 2");
        Assert.Equal("6,000", TextAt(Coins));
        Assert.Equal("Watch a video", TextAt(Free + "WatchVideo/Text"));
        Do("click MainCanvas/DailyBonusMenu/BackButton", "wait 1.5");
        Assert.StartsWith("opened market://", Do("click " + Main + "RateUs"));
        Assert.Null(TextAt(Main + "RateUs/Text"));
        // After a reboot, the rate button and the social offers stay hidden and the 6,000 coins
        // are in the save, so each pays once across runs.
        Boot();
        Assert.Null(TextAt(Main + "RateUs/Text"));
        Do("click " + Main + "DailyBonusButton", "wait 1.5");
        Assert.Null(TextAt(Free + "LikeUsOnFacebook/Text"));
        Assert.Equal(6000, SaveManager.CoinCount);
    }

    [Fact]
    public void J12_StoreShowsPricesAndRewards()
    {
        Boot();
        Do("click " + Main + "StoreButton", "wait 1.5");
        string item = "MainCanvas/StoreMenu/ScrollRectPaid/ContentPanel/InAppItem";
        // Each paid item shows its price in FreeText and its coin reward beside it: item 0 is
        // $0.99 for 100,000, and item 3 is $7.99 for 1,000,000.
        Assert.Equal("$0.99", TextAt(item + "0/FreeText"));
        Assert.Equal("100,000", TextAt(item + "0/ImageAndCoinText/TextAndCoinIcon/CoinValueText"));
        Assert.Equal("$7.99", TextAt(item + "3/FreeText"));
        Assert.Equal("1,000,000", TextAt(item + "3/ImageAndCoinText/TextAndCoinIcon/CoinValueText"));
        Assert.DoesNotContain(item + "4", Screen);   // remove-ads stays hidden with the default settings
    }

    [Fact]
    public void J13_TopBarCountsCoinsUpAndOpensServices()
    {
        UnityEngine.Engine.Reset(Prefs);
        SaveManager.SaveExperiencePoints(800f);   // level 2 at 300 of 750
        Boot();
        string bar = "MainCanvas/TopMenu/TopRightMenu/Experience/ExperienceBarContainer/";
        Assert.Equal("2", TextAt(bar + "LevelNumberText"));
        // The bar's fill is the share of the level reached, 300 / 750 = 0.40.
        Assert.Contains(bar + "Bar fill 0.40", Screen);
        Do("click " + Main + "DailyBonusButton", "wait 1.5", "click " + Daily + "NewBonusses/Day2", "wait 0.3");
        // At 0.3 s after the claim, the counter is still counting up toward the new balance and
        // shows only part of the 2,000; a second later it has reached it.
        int shown = int.Parse(TextAt(Coins).Replace(",", ""));
        Assert.InRange(shown, 1, 1999);
        Do("wait 1");
        Assert.Equal("2,000", TextAt(Coins));
        // Both buttons hand off to the host, and their two printed lines come back joined by a
        // newline.
        Assert.Equal("opened leaderboard\nopened achievements",
            Do("click MainCanvas/TopMenu/TopLeftMenu/LeaderboardButton", "click MainCanvas/TopMenu/TopLeftMenu/AchievementsButton"));
    }
}
