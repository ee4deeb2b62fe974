// The rules the menu jobs rest on: upgrade prices, the basket total, coin checks, the daily bonus and the experience curve.
using System;
using UnityEngine;
using Xunit;

public class MenuRuleTests : GameTest
{
    /// <summary>
    /// Each path is matched against the Screen dump and TextAt, so the shared prefixes have to keep
    /// the exact scene hierarchy and spelling.
    /// </summary>
    const string Main = "MainCanvas/MainMenu/", Pop = "MainCanvas/PopUpMenu/", Coins = "MainCanvas/TopMenu/TopRightMenu/GoToInAppButton/MoneyContainer/CoinText";
    const string Confirm = Pop + "PopUpPurchase/PopUpFrame/ConfirmButton", Up = "MainCanvas/EngineCustomizationMenu/VehicleCustomization/";
    const string Visual = "MainCanvas/VisualCustomizationMenu/", Items = Visual + "CustomizationScrollRectangle/CustomizationElementContainer/";
    const string Daily = "MainCanvas/DailyBonusMenu/ScrollRect/ContentPanel/NewBonusses/Day2";
    const string Bar = "MainCanvas/TopMenu/TopRightMenu/Experience/ExperienceBarContainer/";

    /// <summary>
    /// activeInHierarchy is false when the object or any of its parents is inactive, so this
    /// reports what is really on screen, not the object's own flag.
    /// </summary>
    static bool Active(string path) { return UnityEngine.Engine.FindPath(path).activeInHierarchy; }

    public override void Dispose()
    {
        base.Dispose();
        // This runs after the base cleanup, so the check also covers errors logged while the test
        // tears down.
        Assert.Empty(UnityEngine.Engine.Errors);   // no script threw on the way
    }

    /// <summary>Writes the first car as owned and the given coins before the boot.</summary>
    void Prepare(int coins)
    {
        // The reset wipes the saved prefs, and the writes below land before Boot reads them, so
        // Prepare must come before Boot in every test that uses it.
        UnityEngine.Engine.Reset(Prefs);
        SaveManager.SaveUnlockValue("Vehicle00", 1);
        // Owns item 0 of six visual slots, which is why the basket test later finds the paint
        // Item00 free.
        for (int i = 0; i < 6; i++) SaveManager.SaveUnlockValue("VehicleVisual00Customization-" + i + "--0", 1);
        SaveManager.AddCoinsWithoutAnimation(coins);
    }

    [Fact]
    public void EngineUpgradePriceIsCubeRuleAndCoinsMustSuffice()
    {
        Prepare(500);
        // The slot order follows from the checks below: top speed, acceleration, brake, nitro. -1
        // means not bought, brake sits at its maximum of 4, and nitro's 3 is below its 5.
        int[] levels = { -1, 2, 4, 3 };   // car 0 tops out at 4, 4, 4, 5
        for (int i = 0; i < 4; i++) SaveManager.SaveCustomizationItem("Vehicle00", i, levels[i]);
        // A second owned car with top speed not bought, used for the row swap at the end of the
        // test.
        SaveManager.SaveUnlockValue("Vehicle04", 1);
        SaveManager.SaveCustomizationItem("Vehicle04", 0, -1);
        Boot();
        // On the main menu, acceleration level 2 shows as Bar2 filled and Bar3 empty.
        Assert.Contains(Main + "VehicleCustomization/Acceleration/Bar/Bar2/Full [x]", Screen);
        Assert.DoesNotContain(Main + "VehicleCustomization/Acceleration/Bar/Bar3/Full [x]", Screen);
        Do("click " + Main + "BottomMenuBar/EngineCustomizationContainer/EngineCustomizationButton", "wait 1.5");
        // The first purchase costs exactly the 500 coins Prepare gave. An unbought row shows its
        // buy bar instead of the level bar.
        Assert.Equal("500", TextAt(Up + "TopSpeed/MoneyContainer/CoinText"));          // first purchase from -1
        Assert.True(Active(Up + "TopSpeed/BuyBar"));
        Assert.False(Active(Up + "TopSpeed/Bar"));
        Assert.Equal("3000", TextAt(Up + "Acceleration/MoneyContainer/CoinText"));     // 2^3*250+1000
        Assert.Equal("7750", TextAt(Up + "Nitro/MoneyContainer/CoinText"));            // 3^3*250+1000
        Assert.Contains(Up + "Brake/IncreaseButton [disabled]", Screen);                // at the maximum
        // A row at its maximum shows no price, so TextAt yields null.
        Assert.Null(TextAt(Up + "Brake/MoneyContainer/CoinText"));

        // Price equal to balance must be accepted: 500 - 500 leaves 0 coins and moves the level
        // from -1 to 0.
        Do("click " + Up + "TopSpeed/IncreaseButton", "wait 1", "click " + Confirm, "wait 1");   // exactly enough
        Assert.Equal(0, SaveManager.CoinCount);
        Assert.Equal(0, SaveManager.GetCustomizationItem("Vehicle00", 0));
        // The next step from level 0 costs 0^3*250+1000 = 1000.
        Assert.Equal("1000", TextAt(Up + "TopSpeed/MoneyContainer/CoinText"));
        Assert.Contains(Up + "TopSpeed/Bar/Bar0/Full [x]", Screen);
        Assert.False(Active(Up + "TopSpeed/BuyBar"));

        Do("click " + Up + "Acceleration/IncreaseButton", "wait 1");
        // With 0 coins, the 3000 acceleration step brings up the insufficient-coins popup in place
        // of the purchase popup, so no confirm text exists.
        Assert.Equal("Not enough coins", TextAt(Pop + "PopUpInsufficientCoins/Text"));
        Assert.Null(TextAt(Confirm + "/Text"));
        Do("click " + Pop + "PopUpInsufficientCoins/OkButton", "wait 1");
        // Dismissing the popup leaves both the level and the coins untouched.
        Assert.Equal(2, SaveManager.GetCustomizationItem("Vehicle00", 1));
        Assert.Equal(0, SaveManager.CoinCount);

        // The next car has no top speed bought: its row is hidden, and shown again with its level back on this car.
        string back = "click MainCanvas/EngineCustomizationMenu/BackButton", open = "click " + Main + "BottomMenuBar/EngineCustomizationContainer/EngineCustomizationButton";
        // RightArrow moves to the second car, whose top speed is unbought, so reopening must swap
        // the row back to its buy bar.
        Do(back, "wait 1.5", "click " + Main + "RightArrow", open, "wait 1.5");
        Assert.False(Active(Up + "TopSpeed/Bar"));
        Assert.True(Active(Up + "TopSpeed/BuyBar"));
        // Back on car 0, the row must again show the bought level 0 as one filled segment.
        Do(back, "wait 1.5", "click " + Main + "LeftArrow", open, "wait 1.5");
        Assert.True(Active(Up + "TopSpeed/Bar"));
        Assert.False(Active(Up + "TopSpeed/BuyBar"));
        Assert.Contains(Up + "TopSpeed/Bar/Bar0/Full [x]", Screen);
    }

    [Fact]
    public void VisualBasketSumsOnePricePerCategoryForLockedItemsOnly()
    {
        // 5300 is exactly the basket total checked below, so the final purchase leaves 0 coins.
        Prepare(5300);
        Boot();
        Do("click " + Main + "BottomMenuBar/VisualCustomizationContainer/VisualCustomizationButton", "wait 1.5");
        Assert.False(Active(Visual + "ButtonHolder/SpoilerColorButton"));
        // Paint i costs i*500, rims i*800, spoilers i*1200, every rim/caliper/spoiler colour 300.
        Do("click " + Items + "Item02", "click " + Items + "Item04",
           "click " + Visual + "ButtonHolder/RimColorButton", "click " + Items + "Item01",
           "click " + Visual + "ButtonHolder/CaliperButton", "click " + Items + "Item03",
           "click " + Visual + "ButtonHolder/SpoilerButton", "click " + Items + "Item02",
           "click " + Visual + "ButtonHolder/SpoilerColorButton", "click " + Items + "Item01", "wait 1.2");
        // Only the last pick per category counts: paint Item02 then Item04 adds just 4*500 = 2000,
        // and the spoiler Item02 adds 2*1200 = 2400. The price is shown with a thousands
        // separator.
        Assert.Equal("5,300", TextAt(Visual + "ShoppingCart/Price"));   // 2000 + 300 + 300 + 2400 + 300
        Do("click " + Visual + "ButtonHolder/PaintButton", "click " + Items + "Item00", "wait 1.2");
        // Switching paint to the owned Item00 removes its 2000: 5300 - 2000 = 3300.
        Assert.Equal("3,300", TextAt(Visual + "ShoppingCart/Price"));   // the owned paint costs nothing
        Do("click " + Items + "Item04", "wait 1.2", "click " + Visual + "BottomMenu/ChooseOrBuyButtonContainer", "wait 1");
        // The popup total is back to 5300. Only a rim colour was picked, not a rim, so the rim row
        // carries no price.
        Assert.Equal("5,300", TextAt(Pop + "PopUpPurchase/PopUpFrame/Basket/PopUpTotalMoneyContainer/CoinsToUnlockText"));
        Assert.Null(TextAt(Pop + "PopUpPurchase/PopUpFrame/Basket/TopInfoContainer/Rim/PriceText"));
        Do("click " + Confirm, "wait 1");
        Assert.Equal(0, SaveManager.CoinCount);
        // After the purchase every selected item is owned, so the cart shows 0.
        Assert.Equal("0", TextAt(Visual + "ShoppingCart/Price"));
        Do("click " + Items + "Item02", "click " + Items + "Item04", "wait 1.2");
        // Item02 was never bought; it costs nothing here because the last click, on the bought
        // Item04, is the one that counts.
        Assert.Equal("0", TextAt(Visual + "ShoppingCart/Price"));       // bought paint stays free
        Assert.Equal("Save", TextAt(Visual + "BottomMenu/ChooseOrBuyButtonContainer/ChooseOrBuyButtonText"));
        // Slot 0 holds the paint 4, and slot 4 holds 2, matching the Item02 spoiler pick.
        Assert.Equal(4, SaveManager.GetCustomizationItem("VehicleVisual00", 0));
        Assert.Equal(2, SaveManager.GetCustomizationItem("VehicleVisual00", 4));
    }

    [Theory]
    [InlineData(30.0, 6, "Day 7", 32000)]   // within 48 h: the streak goes on; the reward is capped
    [InlineData(25.0, 2, "Day 3", 8000)]    // doubling: 2^2 * 2000
    [InlineData(49.0, 3, "Day 1", 2000)]    // after 48 h the streak starts again
    public void DailyBonusDueAfter24HoursKeepsStreakWithin48(double hoursAgo, int savedIndex, string day, int reward)
    {
        UnityEngine.Engine.Reset(Prefs);
        // The last claim time is stored as DateTime.ToBinary, moved back by hoursAgo.
        SaveManager.SetDateTime(DateTime.Now.AddHours(-hoursAgo).ToBinary());
        SaveManager.SetBonusIndex(savedIndex);
        Boot();
        Do("click " + Main + "DailyBonusButton", "wait 1.5");
        // Inside 48 h the shown day is the saved index plus one (6 gives Day 7, 2 gives Day 3); at
        // 49 h it falls back to Day 1.
        Assert.Equal(day, TextAt(Daily + "/DayNumber"));
        // The reward is 2000 * 2^index capped at 32000. Index 6 would give 128000 and is capped;
        // Day 1 pays 2000.
        Assert.Equal(reward.ToString(), TextAt(Daily + "/ImageAndCoinText/TextAndCoinIcon/CoinValueText"));
        Assert.DoesNotContain(Daily + " [disabled]", Screen);
        Do("click " + Daily, "wait 1");
        Assert.Equal(reward, SaveManager.CoinCount);
        // After a claim the saved index equals the day number: "Day 7".Substring(4) gives "7".
        Assert.Equal(int.Parse(day.Substring(4)), SaveManager.GetBonusIndex());
        Assert.Contains(Daily + " [disabled]", Screen);
    }

    [Fact]
    public void DailyBonusCountsDownWithin24Hours()
    {
        UnityEngine.Engine.Reset(Prefs);
        // Twenty hours ago leaves 4 h until the 24 h mark. The seconds digit is left open because
        // boot and the wait use up a few seconds.
        SaveManager.SetDateTime(DateTime.Now.AddHours(-20).ToBinary());
        SaveManager.SetBonusIndex(2);
        Boot();
        Do("click " + Main + "DailyBonusButton", "wait 1.5");
        Assert.Contains(Daily + " [disabled]", Screen);
        Assert.StartsWith("03:59:5", TextAt(Daily + "/RemainingTime"));
        Assert.Equal("Day 3", TextAt(Daily + "/DayNumber"));
        // Clicking the disabled day pays nothing.
        Do("click " + Daily, "wait 1");
        Assert.Equal(0, SaveManager.CoinCount);

        UnityEngine.Engine.Reset(Prefs);
        // Three seconds short of 24 h, so the countdown starts near zero and has run out by the
        // 2.5 s wait below. Then the day is enabled and the remaining-time text is gone.
        SaveManager.SetDateTime(DateTime.Now.AddHours(-24).AddSeconds(3).ToBinary());
        Boot();
        Do("click " + Main + "DailyBonusButton", "wait 1.5");
        Assert.StartsWith("00:00:0", TextAt(Daily + "/RemainingTime"));
        Do("wait 2.5");
        Assert.DoesNotContain(Daily + " [disabled]", Screen);
        Assert.Null(TextAt(Daily + "/RemainingTime"));
    }

    [Fact]
    public void ExperienceLevelsNeed500Plus250PerLevelAndTheBarStepsThroughLevelUps()
    {
        UnityEngine.Engine.Reset(Prefs);
        SaveManager.SaveExperiencePoints(1250f);   // 500 + 750: just level 3
        Boot();
        Assert.Equal("3", TextAt(Bar + "LevelNumberText"));
        // Exactly at the level 3 threshold the bar is empty.
        Assert.Contains(Bar + "Bar fill 0.00", Screen);

        ExperienceHolder experience = GameManager.instance.ExperienceHolder;
        experience.AddExperiencePoints(2000f);      // 3250: 1000 of the 1250 level 4 needs
        // This recomputes the level from the points; LevelUp holds how many levels were crossed.
        TopMenuManager.Instance.ChangeExperiencePercentage();
        Assert.Equal(1, experience.LevelUp);
        // The bar animates the level-up, so the text changes only after the wait. 0.80 =
        // 1000/1250.
        Do("wait 2.5");
        Assert.Equal("4", TextAt(Bar + "LevelNumberText"));
        Assert.Contains(Bar + "Bar fill 0.80", Screen);

        experience.AddExperiencePoints(2750f);      // 6000: past 1250 and 1500, 1000 of 1750
        TopMenuManager.Instance.ChangeExperiencePercentage();
        Assert.Equal(2, experience.LevelUp);
        // Two level-ups play one after the other: 5 shows after 1.2 s, 6 after 2.5 s more.
        // 1000/1750 rounds to 0.57.
        Do("wait 1.2");
        Assert.Equal("5", TextAt(Bar + "LevelNumberText"));
        Do("wait 2.5");
        Assert.Equal("6", TextAt(Bar + "LevelNumberText"));
        Assert.Contains(Bar + "Bar fill 0.57", Screen);
        // Booting again reads the saved points, so level 6 persists.
        Boot();
        Assert.Equal("6", TextAt(Bar + "LevelNumberText"));
    }
}
