// MainCanvas, the same in the menu scene and in the level scenes: MenuSystem + MenuManager with the
// twelve screens, the top bar and the loading screen. Only a level's HUD gets the mode panels.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static readonly string[] UpgradeNames = { "TopSpeed", "Acceleration", "Brake", "Nitro" };

    /// <summary>
    /// Builds the whole MainCanvas. The menu scene passes false and each level scene passes true,
    /// and only the HUD builder reads the flag. The four components added to the canvas root are
    /// created before any screen so the builders can wire buttons straight to their methods.
    /// </summary>
    static void BuildCanvas(bool level)
    {
        Transform c = Ui("MainCanvas");
        Add<MenuSystem>(c.gameObject);
        MenuManager mm = Add<MenuManager>(c.gameObject);
        SettingsController settings = Add<SettingsController>(c.gameObject);
        SocialMediaManager social = Add<SocialMediaManager>(c.gameObject);

        // The PopUpMenu object is created here, but its children are filled only later by
        // BuildPopUp, which fetches this same component back from the transform it is given.
        PopUpMenu popUp = Add<PopUpMenu>(c, "PopUpMenu");
        BuildMainMenu(c, mm, social);
        BuildPauseAndRestart(c, mm);
        BuildStore(c, mm);
        BuildHud(c, mm, level);
        BuildLevelAndModeMenus(c, mm);
        BuildSettings(c, mm, settings);
        BuildPopUp(popUp.transform);
        BuildDailyBonus(c, mm, social);
        BuildEngineCustomization(c, mm);
        BuildVisualCustomization(c, mm);

        // The top bar's manager is added before its two left buttons, because those buttons bind
        // directly to the manager's methods.
        Transform top = Go(c, "TopMenu", typeof(TopMenu)).transform;
        TopMenuManager tm = Add<TopMenuManager>(top.gameObject);
        Btn(top, "TopRightMenu/GoToInAppButton", mm.OnShowStorePressed);
        Txt(top, "TopRightMenu/GoToInAppButton/MoneyContainer/CoinText");
        Txt(top, "TopRightMenu/Experience/ExperienceBarContainer/LevelNumberText");
        Img(top, "TopRightMenu/Experience/ExperienceBarContainer/Bar", 0f);
        Btn(top, "TopLeftMenu/LeaderboardButton", tm.ShowLeaderBoard, "Leaderboard");
        Btn(top, "TopLeftMenu/AchievementsButton", tm.ShowAchievements, "Achievements");
        // The loading screen is built fully and then switched off, so it starts hidden in every
        // scene.
        Transform loading = Go(c, "LoadingScreen").transform;
        Txt(loading, "LoadingText", "Loading...");
        Add<LoadingEffect>(loading, "LoadingBar");
        Off(loading.gameObject);
    }

    static void BuildMainMenu(Transform c, MenuManager mm, SocialMediaManager social)
    {
        // The main menu carries its screen, locker and rate-check components together.
        // VehicleListManager is added next because the choose, customize and arrow buttons call
        // into it.
        Transform m = Go(c, "MainMenu", typeof(MenuScreen), typeof(ItemLocker), typeof(RateUsCheck)).transform;
        VehicleListManager v = Add<VehicleListManager>(m.gameObject);
        Btn(m, "BottomMenuBar/ChooseOrBuyContainer", v.ChooseOrBuyVehicle);
        Txt(m, "BottomMenuBar/ChooseOrBuyContainer/Text");
        Btn(m, "BottomMenuBar/VisualCustomizationContainer/VisualCustomizationButton", v.VisualCustomizationButtonAction, "Paint");
        Btn(m, "BottomMenuBar/EngineCustomizationContainer/EngineCustomizationButton", v.EngineCustomizationButtonAction, "Upgrade");
        Btn(m, "RightArrow", v.NextVehicle, ">");
        Btn(m, "LeftArrow", v.PrevVehicle, "<");
        Txt(m, "LockSign/LockMoney/CoinsToUnlock");
        // The lock sign and its price text exist from the start but stay hidden until something
        // activates them.
        Off(Go(m, "LockSign"));
        Btn(m, "RateUs", social.RateTheApp, "Rate us");
        Btn(m, "StoreButton", mm.OnShowStorePressed, "Store");
        Btn(m, "SettingsButton", mm.OnShowSettingsPressed, "Settings");
        Btn(m, "DailyBonusButton", mm.OnShowDailyBonusPressed, "Daily bonus");
        Btn(m, "BackButton", mm.GoBack, "Back");
        Transform bars = Go(m, "VehicleCustomization", typeof(CustomizationForMenuVisuals)).transform;
        // Four read-only upgrade rows, ids 0 to 3, for TopSpeed through Nitro. Passing false means
        // these rows get no price and no increase button.
        for (int i = 0; i < 4; i++)
            UpgradeRow(bars, i, false);
    }

    /// <summary>One upgrade slot row: label, six bars and, on the buying screen, price and increase button.</summary>
    static CustomizationType UpgradeRow(Transform parent, int id, bool buying)
    {
        // The id indexes UpgradeNames, so only 0 to 3 are valid. The same name is used for the row
        // object, its label and custName.
        Transform r = Go(parent, UpgradeNames[id]).transform;
        Txt(r, "Text", UpgradeNames[id]);
        // Each row gets six bars, each with a Potential and a Full image. GameHost lists "Full" as
        // a mark, so an enabled Full image shows as [x] on the screen dump rather than as a fill.
        for (int j = 0; j < 6; j++)
        {
            Img(r, "Bar/Bar" + j + "/Potential");
            Img(r, "Bar/Bar" + j + "/Full");
            Add<BarClass>(r, "Bar/Bar" + j);
        }
        CustomizationType ct = Add<CustomizationType>(r.gameObject);
        ct.custID = id;
        ct.custName = UpgradeNames[id];
        // custFlagFirst is simply the buying flag: true on the engine-customization screen and
        // false on the main menu's display rows.
        ct.custFlagFirst = buying;
        if (buying)
        {
            // The "Buy" label is created hidden. Only buying rows get it, along with the coin
            // price and the increase button image.
            Off(Txt(r, "BuyBar", "Buy"));
            Txt(r, "MoneyContainer/CoinText");
            Img(r, "IncreaseButton/Image-Mask/Image");
        }
        return ct;
    }

    static void BuildEngineCustomization(Transform c, MenuManager mm)
    {
        Transform s = Go(c, "EngineCustomizationMenu", typeof(MenuScreen)).transform;
        CustomizationForMenu cfm = Add<CustomizationForMenu>(s, "VehicleCustomization");
        for (int i = 0; i < 4; i++)
        {
            // The loop variable is copied into id so that each lambda captures its own value. If
            // the lambdas captured i directly, they would share one variable and all see 4 after
            // the loop ends.
            int id = i;
            Btn(UpgradeRow(cfm.transform, i, true).transform, "IncreaseButton", () => cfm.OnIncreaseCustomizationClick(id), "+");
        }
        // The camera is restored by GoBackForCameraChange before MenuManager navigates back.
        Btn(s, "BackButton", () => { cfm.GoBackForCameraChange(); mm.GoBack(); }, "Back");
    }

    static void BuildVisualCustomization(Transform c, MenuManager mm)
    {
        Transform s = Go(c, "VisualCustomizationMenu", typeof(MenuScreen)).transform;
        VehicleCustomization vc = Add<VehicleCustomization>(s.gameObject);
        Add<ScrollRect>(s, "CustomizationScrollRectangle");
        Transform list = Go(s, "CustomizationScrollRectangle/CustomizationElementContainer", typeof(GridLayoutGroup)).transform;
        // Thirty reusable item slots, named Item00 to Item29 through the "D2" format. Each tab
        // refills these slots rather than creating new ones.
        for (int i = 0; i < 30; i++)
        {
            Button b = Btn(list, "Item" + i.ToString("D2"), null);
            Add<CustomizationIndex>(b.gameObject);
            // b is declared inside the loop body, so each listener passes its own button to
            // CustomizationButtonAction.
            b.onClick.AddListener(() => vc.CustomizationButtonAction(b));
            // The Mask on ImageContainer clips the rim image placed under it on the next line.
            Img(b.transform, "ImageContainer").gameObject.AddComponent<Mask>();
            Img(b.transform, "ImageContainer/RimImage");
            Txt(b.transform, "CoinTextImageHolder/CostText");
        }
        string[] tabs = { "PaintButton", "RimButton", "RimColorButton", "CaliperButton", "SpoilerButton", "SpoilerColorButton" };
        for (int i = 0; i < tabs.Length; i++)
        {
            // The tab index 0 to 5 is copied for the lambda. The label drops "Button" from the
            // object name, so "RimColorButton" becomes "RimColor".
            int state = i;
            Img(Btn(s, "ButtonHolder/" + tabs[i], () => vc.CreateCustomizationButtonsFromInt(state), tabs[i].Replace("Button", "")).transform, "Pressed");
        }
        Btn(s, "BottomMenu/ChooseOrBuyButtonContainer", vc.CheckoutShoppingBasket);
        Txt(s, "BottomMenu/ChooseOrBuyButtonContainer/ChooseOrBuyButtonText");
        Txt(s, "ShoppingCart/Price");
        // Unsaved picks are dropped by GoBackWithoutSaving before navigating back.
        Btn(s, "BackButton", () => { vc.GoBackWithoutSaving(); mm.GoBack(); }, "Back");
    }

    static void BuildPauseAndRestart(Transform c, MenuManager mm)
    {
        Transform p = Go(c, "PauseMenu", typeof(MenuScreen)).transform;
        Txt(p, "Title", "Paused");
        Btn(p, "ResumeButton", mm.OnResumePressed, "Resume");
        Btn(p, "RetryButton", mm.OnRetryPressed, "Retry");
        Btn(p, "HomeButton", mm.OnHomePressed, "Home");
        Btn(p, "SettingsButton", mm.OnShowSettingsPressed, "Settings");

        Transform r = Go(c, "RestartMenu").transform;
        // Each score row gets a nested label path and a coin text; for "Distance" these are
        // ScoreDetailArea/Distance/Distance/DistanceText and
        // ScoreDetailArea/Distance/DistanceCoin/CoinText.
        foreach (string row in new[] { "Distance", "HighSpeed", "WrongWay", "CloseCall" })
        {
            Txt(r, "ScoreDetailArea/" + row + "/" + row + "/" + row + "Text");
            Txt(r, "ScoreDetailArea/" + row + "/" + row + "Coin/CoinText");
        }
        // The WrongWay row is built like the others but starts hidden.
        Off(Go(r, "ScoreDetailArea/WrongWay"));
        Txt(r, "ScoreDetailArea/Money/EarnedCoins/CoinText");
        Txt(r, "ScoreArea/ScoreField/ScoreText");
        Txt(r, "ScoreArea/BestScore/BestScoreText");
        for (int i = 0; i < 5; i++)
        {
            // The five full-star images are spaced 100 units apart around the centre: star 0 sits
            // at x = -200, star 2 at 0 and star 4 at 200.
            Img(r, "ScoreArea/StarField/Star" + i + "/StarFull").transform.localPosition = new Vector3(i * 100 - 200, 0, 0);
            Add<StarClass>(r, "ScoreArea/StarField/Star" + i);
        }
        Txt(r, "NewTextField", "New record!");
        Txt(r, "LevelNameArea/LevelNameText");
        Txt(r, "ExperienceGained/ExpGainedText");
        // The "Time is up" panel and the bottom menu start hidden.
        Off(Txt(r, "TimeAttackRestartPanel", "Time is up"));
        Btn(r, "BottomMenu/RetryButton", mm.OnRetryPressed, "Retry");
        Btn(r, "BottomMenu/HomeButton", mm.OnHomePressed, "Home");
        Off(Go(r, "BottomMenu"));
        // RestartMenu is added only after its children exist, and the double-coins button is bound
        // to it afterwards because it needs the component's method.
        RestartMenu rm = Add<RestartMenu>(r.gameObject);
        Btn(r, "ScoreDetailArea/Money/DoubleCoin/WatchVideoButton", rm.WatchVideoToDoubleCoins, "Double coins");
        Off(Txt(r, "ScoreDetailArea/Money/DoubleCoin/VideoCompleted", "Doubled"));
    }

    static void BuildStore(Transform c, MenuManager mm)
    {
        Transform s = Go(c, "StoreMenu").transform;
        // The labels as designed: store prices and the default rewards of the remote settings.
        string[] prices = { "$0.99", "$1.99", "$3.99", "$7.99", "$2.99" }, rewards = { "100,000", "250,000", "500,000", "1,000,000" };
        // There are five prices but only four coin rewards. Item 4 is the "Remove ads" entry and
        // has no coin value text, which is why rewards[i] is read only for i < 4.
        for (int i = 0; i < 5; i++)
        {
            Txt(s, "ScrollRectPaid/ContentPanel/InAppItem" + i + "/FreeText", prices[i]);
            if (i < 4) Txt(s, "ScrollRectPaid/ContentPanel/InAppItem" + i + "/ImageAndCoinText/TextAndCoinIcon/CoinValueText", rewards[i]);
        }
        Txt(s, "ScrollRectPaid/ContentPanel/InAppItem4/ItemText", "Remove ads");
        Add<StoreMenu>(s.gameObject);
        // The restore button is given no action here.
        Btn(s, "BottomMenu/RestoreButton", null, "Restore purchases");
        Btn(s, "BackButton", mm.GoBack, "Back");
    }

    static void BuildLevelAndModeMenus(Transform c, MenuManager mm)
    {
        Transform s = Go(c, "LevelMenu").transform;
        Txt(s, "LevelInfoContainer/LockSign/LockMoney/CoinsToUnlock");
        Off(Go(s, "LevelInfoContainer/LockSign"));
        Add<ItemLocker>(s, "LevelInfoContainer");
        Img(s, "LevelInfoContainer/LevelImage");
        Txt(s, "LevelInfoContainer/LevelContainer/LevelName");
        Txt(s, "LevelInfoContainer/LockExperience/Text", "Experience level needed");
        Add<ExperienceLocker>(s, "LevelInfoContainer/LockExperience");
        // These arrays run parallel to the level list: level index 0 is free, index 1 costs 2000,
        // and index 2 costs 6000 and needs experience level 3. levelID is one-based, so index 0
        // becomes level 1.
        int[] price = { 0, 2000, 6000 }, experience = { 0, 0, 3 };
        for (int i = 0; i < Levels.Length; i++)
        {
            Level l = Add<Level>(s, "LevelList/" + Levels[i]);
            l.levelID = i + 1;
            l.levelPrice = price[i];
            l.experienceUnlockLevel = experience[i];
        }
        LevelListManager lm = Add<LevelListManager>(s.gameObject);
        Btn(s, "BottomMenu/ChooseOrBuyContainer", lm.ChooseOrBuyLevel);
        Txt(s, "BottomMenu/ChooseOrBuyContainer/Text");
        Btn(s, "RightArrow", lm.NextLevel, ">");
        Btn(s, "LeftArrow", lm.PrevLevel, "<");
        Btn(s, "BackButton", mm.GoBack, "Back");
        // The MenuScreen component is added to the level menu last, after its list manager and
        // buttons.
        Add<MenuScreen>(s.gameObject);

        Transform g = Go(c, "GameModeMenu", typeof(MenuScreen)).transform;
        GameModeListManager gl = Add<GameModeListManager>(g.gameObject);
        string[] toggles = { "OneWayToggle", "TwoWayToggle", "TimeAttackToggle", "PoliceChase", "FreeRideToggle" };
        for (int i = 0; i < toggles.Length; i++)
        {
            // The mode index is copied for the lambda. The label is the GameManager.GameMode enum
            // name for that index, so toggle order must follow the enum order.
            int mode = i;
            Transform t = Btn(g, "GameModesToggleGroup/" + toggles[i], () => gl.ChangeGameMode(mode), ((GameManager.GameMode)i).ToString()).transform;
            Img(t, "Background/Checkmark");
            // Only the first four modes show a highest score; the FreeRide toggle has no score
            // text.
            if (i < 4) Txt(t, "Score/HighestScore");
        }
        Btn(g, "BottomMenu/PlayButton", gl.ChooseOrBuyLevel, "Play");
        Btn(g, "BackButton", mm.GoBack, "Back");
    }

    static void BuildSettings(Transform c, MenuManager mm, SettingsController sc)
    {
        Transform s = Go(c, "SettingsMenu").transform;
        Add<SettingsMenu>(s.gameObject);
        // Both audio sliders range from -20 to 0 with fractional values. The steering slider takes
        // whole numbers from 0 to 10.
        Slider music = Slide(s, "Audio/AudioSettings/MusicSlider", -20, 0, false, sc.SetMusicLevel);
        Slide(s, "Audio/AudioSettings/SoundFXSlider", -20, 0, false, sc.SetSoundFXLevel);
        Slide(s, "Control/ControlLayout/SteeringSensivitySlider", 0, 10, true, sc.SetSteeringSensivity);
        // The mirror toggles pass 0 and 1 to ChangeCameraSetting, and the auto-speed toggle passes
        // 2 to ChangeAutoSpeedSettings. Each toggle gets a Checkmark image, so a checked state
        // shows as [x].
        Img(Btn(s, "Quality/QualitySettings/LeftMirror", () => sc.ChangeCameraSetting(0), "Left mirror").transform, "Background/Checkmark");
        Img(Btn(s, "Quality/QualitySettings/RightMirror", () => sc.ChangeCameraSetting(1), "Rear mirror").transform, "Background/Checkmark");
        Img(Btn(s, "Control/ControlLayout/ControlSettings/AutoSpeedSettings/LeftMirror", () => sc.ChangeAutoSpeedSettings(2), "Auto speed").transform, "Background/Checkmark");
        Img(Btn(s, "Control/ControlLayout/ControlSettings/TiltContToggle", () => sc.ChangeControlSetting(0), "Tilt").transform, "CheckImage");
        Img(Btn(s, "Control/ControlLayout/ControlSettings/SteeringContToggle", () => sc.ChangeControlSetting(1), "Steering").transform, "CheckImage");
        Drop(s, "Speedometer/SpeedometerDropdown", "km/h", "mph");
        Drop(s, "Language/LanguageDropdown", "English", "Turkish", "German", "Portuguese");
        // The quality dropdown is created with no options, so GameHost's screen dump skips it
        // until options are added.
        Drop(s, "Quality/MainQualitySettings");
        // A settings sound is played before navigating back.
        Btn(s, "BackButton", () => { sc.PlaySoundEffectForSettings(); mm.GoBack(); }, "Back");
    }

    static Slider Slide(Transform s, string path, float min, float max, bool whole, UnityEngine.Events.UnityAction<float> onChange)
    {
        Slider sl = Add<Slider>(s, path);
        sl.wholeNumbers = whole;
        sl.minValue = min;
        sl.maxValue = max;
        // The change callback is attached after min and max are set.
        sl.onValueChanged.AddListener(onChange);
        return sl;
    }

    static void Drop(Transform s, string path, params string[] options)
    {
        // The params array is copied into a new list for AddOptions. Passing no strings leaves an
        // empty dropdown.
        Add<Dropdown>(s, path).AddOptions(new System.Collections.Generic.List<string>(options));
    }

    static void BuildPopUp(Transform p)
    {
        // This needs the PopUpMenu already present on p, which BuildCanvas adds before calling
        // here.
        PopUpMenu pm = p.GetComponent<PopUpMenu>();
        Transform buy = Go(p, "PopUpPurchase/PopUpFrame").transform;
        Txt(buy, "OnlyOneItem/OnlyOneItem2/MoneyContainer/CoinsToUnlockText");
        Txt(buy, "OnlyOneItem/OnlyOneItem2/Image/ItemText");
        Txt(buy, "Basket/PopUpTotalMoneyContainer/CoinsToUnlockText");
        Txt(buy, "Basket/TopInfoContainer/VehicleContainer/HeaderText");
        // The basket has one price text per line item: the vehicle plus the six visual
        // customization kinds.
        foreach (string row in new[] { "VehicleContainer", "Paint", "Rim", "RimColor", "Caliper", "Spoiler", "SpoilerColor" })
            Txt(buy, "Basket/TopInfoContainer/" + row + "/PriceText");
        Btn(buy, "ConfirmButton", pm.OnConfirmation, "Confirm");
        Btn(buy, "CancelButton", pm.Hide, "Cancel");
        Transform poor = Go(p, "PopUpInsufficientCoins").transform;
        Txt(poor, "Text", "Not enough coins");
        Btn(poor, "OkButton", pm.Hide, "OK");
        Transform quit = Go(p, "PopUpForQuit").transform;
        Txt(quit, "Text", "Quit the game?");
        Btn(quit, "YesButton", pm.QuitPopUpApprove, "Yes");
        Btn(quit, "NoButton", pm.Hide, "No");
        Transform reward = Go(p, "PopUpReward").transform;
        Txt(reward, "Text", "Update reward: 30,000 coins");
        Btn(reward, "ClaimButton", pm.QuitRewardPopUp, "Claim");
        // All four pop-ups start hidden. p.Find locates each top-level child named in the paths
        // above, for example "PopUpPurchase" from "PopUpPurchase/PopUpFrame".
        foreach (string n in new[] { "PopUpPurchase", "PopUpInsufficientCoins", "PopUpForQuit", "PopUpReward" })
            Off(p.Find(n).gameObject);
    }

    static void BuildDailyBonus(Transform c, MenuManager mm, SocialMediaManager social)
    {
        Transform s = Go(c, "DailyBonusMenu", typeof(MenuScreen), typeof(DailyBonusManager), typeof(FreeCoin)).transform;
        for (int i = 0; i < 7; i++)
        {
            // Days 0 and 1 go under OldBonusses and days 2 to 6 under NewBonusses. Each card has
            // its own DailyBonus, which its button claims.
            Transform card = Go(s, "ScrollRect/ContentPanel/" + (i < 2 ? "OldBonusses" : "NewBonusses") + "/Day" + i).transform;
            DailyBonus bonus = Add<DailyBonus>(card.gameObject);
            Btn(card, "", bonus.ClaimBonus);
            Txt(card, "DayNumber");
            Txt(card, "ImageAndCoinText/TextAndCoinIcon/CoinValueText");
            // The "Claimed" mark and the remaining-time text are hidden until a card's state needs
            // them.
            Off(Txt(card, "CheckImage", "Claimed"));
            Off(Txt(card, "RemainingTime"));
        }
        Btn(s, "ScrollRectFree/ContentPanel/LikeUsOnFacebook", social.FacebookLike, "Like us: 2000");
        Btn(s, "ScrollRectFree/ContentPanel/TwitterFollow", social.TwitterFollow, "Follow us: 2000");
        Btn(s, "ScrollRectFree/ContentPanel/WatchVideo", social.WatchRewardedVideo, "Watch a video");
        Btn(s, "BackButton", mm.GoBack, "Back");
    }

    /// <summary>HudMenu: HUD (+ ScoreManager in a level) with the panels the HUD and its mode panels find.</summary>
    static void BuildHud(Transform c, MenuManager mm, bool level)
    {
        Transform h = Go(c, "HudMenu", typeof(MenuScreen)).transform;
        Txt(h, "DistancePanel/DistanceMeters");
        Txt(h, "DistancePanel/RecordMeters");
        Txt(h, "SpeedPanel/SpeedUnitText");
        Img(h, "SpeedPanel/SpeedIndicator");
        Txt(h, "SpeedPanel/SpeedText");
        // The speed panel's gauge is set to digital mode.
        Add<GaugeBar2D>(h, "SpeedPanel").digitalSpeedometer = true;
        Btn(h, "SlowTimeButton", null, "Slow motion");
        Img(h, "SlowTimeButton/SlowTimeRemaining");
        SlowMotion slow = Add<SlowMotion>(h, "SlowTimeButton");
        // The slow-motion button is created with no action, because SlowMotion is added afterwards
        // on the same object. Its ApplyPowerup is then wired through Find. The horn reverses this
        // order, adding the component first so Btn can bind to it directly.
        h.Find("SlowTimeButton").GetComponent<Button>().onClick.AddListener(slow.ApplyPowerup);
        Btn(h, "NitroButton", null, "Nitro");
        Img(h, "NitroButton/NitroRemaining", 0.5f);
        Add<SpeedBoost>(h, "NitroButton");
        HornFlasher horn = Add<HornFlasher>(h, "HornButton");
        Btn(h, "HornButton", horn.ApplyPowerup, "Horn");
        // The two close-call images sit 200 units either side of their parent.
        Add<RectTransform>(h, "CloseCall/CloseCallLeftImage").anchoredPosition = new Vector2(-200, 0);
        Add<RectTransform>(h, "CloseCall/CloseCallRightImage").anchoredPosition = new Vector2(200, 0);
        Off(Txt(h, "AutoBreak", "Auto brake"));
        Off(Txt(h, "RearCamera", "Rear view"));
        // Every mode panel container starts inactive, in both the menu and the levels.
        Transform modes = Go(h, "GameModeDependant").transform;
        foreach (string m in new[] { "OneWay", "TwoWay", "TimeAttack", "PoliceChase", "FreeMode" })
            Off(Go(modes, m));
        HUD hud = Add<HUD>(h.gameObject);
        // The view picked is kept for the next run.
        Btn(h, "CameraButton", hud.CycleCamera, "Camera").onClick.AddListener(() => GameManager.Player.VehicleCameraController.SaveCameraSetting());
        Btn(h, "PauseButton", mm.PauseGame, "Pause");
        // The menu scene stops here, so its HUD has no ScoreManager, no close-call prefab and
        // empty mode panels.
        if (!level) return;
        Add<ScoreManager>(h.gameObject);
        // The close-call pop-up is assembled as a prefab from a rect, an image, a text child and
        // its animation.
        hud.closeCallPrefab = Engine.CreatePrefab("CloseCallPopUp");
        Add<RectTransform>(hud.closeCallPrefab);
        Add<Image>(hud.closeCallPrefab);
        Add<Text>(hud.closeCallPrefab.transform, "Text");
        Add<CloseCallAnim>(hud.closeCallPrefab);
        // OneWay, TwoWay and TimeAttack share the same high-speed, combo and score panels. TwoWay
        // and TimeAttack then get one extra panel each below, and PoliceChase gets its own set.
        // FreeMode gets no panels.
        foreach (string m in new[] { "OneWay", "TwoWay", "TimeAttack" })
        {
            Transform t = modes.Find(m);
            Txt(t, "HighSpeedPanel/HighSpeedText");
            Add<HighSpeedPanel>(t, "HighSpeedPanel");
            Txt(t, "ComboPanel/ComboText");
            Add<ComboPanel>(t, "ComboPanel");
            Txt(t, "ScorePanel/ScoreText");
            Add<ScorePanel>(t, "ScorePanel");
        }
        Txt(modes, "TwoWay/WrongWayPanel/WrongWayText");
        Add<WrongWayPanel>(modes, "TwoWay/WrongWayPanel");
        Img(modes, "TimeAttack/RemainingTimePanel/SlowTimeRemaining");
        Txt(modes, "TimeAttack/RemainingTimePanel/RemainingtimeText");
        Add<RemainingTimePanel>(modes, "TimeAttack/RemainingTimePanel");
        Transform chase = modes.Find("PoliceChase");
        Img(chase, "HealthBarPanel/HealthBarRemaining");
        Add<HealthBarPanel>(chase, "HealthBarPanel");
        Transform thief = Go(chase, "DistanceWithThiefPanel").transform;
        Img(thief, "RabbitOutTimer/RabbitOutRemaining");
        Txt(thief, "RabbitOutTimer/RemainingTimeText");
        // The getaway timer exists but starts hidden.
        Off(thief.Find("RabbitOutTimer").gameObject);
        Txt(thief, "RemainingDistanceText");
        Go(thief, "CarIconGroup/RabbitCarIcon");
        Go(thief, "CarIconGroup/PoliceCarIcon");
        Add<DistanceWithThiefPanel>(thief.gameObject);
        Txt(chase, "LifeCountPanel/LifeCountText");
        Add<LifeCountPanel>(chase, "LifeCountPanel");
        Txt(chase, "ScorePanel/ScoreText");
        Add<ScorePanel>(chase, "ScorePanel");
    }
}
