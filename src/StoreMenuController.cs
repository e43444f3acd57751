/*
 * Builds an in-game store screen with Unity's immediate-mode GUI: a header with the gem total and
 * navigation buttons, and a scrollable list of power-up upgrades, vehicles and an unlockable mode.
 * Start creates the shared StoreButton list, hands each button the skins, fonts and textures set
 * in the inspector, and subscribes to its buy and select events. MenuScreen then calls
 * DisplayContent through its OnScrollViewGUI event to draw the rows. Buy clicks are routed by item
 * type to handlers that spend gems, raise levels, mark items bought and select vehicles. Progress
 * lives in PlayerPrefs under keys formed from a button id plus a suffix, which InitButtons and
 * IsVehicleBought read back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 108

public class StoreMenuController : MonoBehaviour
{
    /// <summary>
    /// Each id names a store row and also starts its PlayerPrefs keys, e.g. HoverBoard plus
    /// IsBought gives the key "HoverBoardIsBought", so changing an id leaves earlier saved progress
    /// under the old keys.
    /// </summary>
    public const string GoldenStaffButtonId = "GoldenStaff";
    public const string WormHoleButtonId = "WormHole";
    public const string WineBoosterButtonId = "WineBooster";
    public const string TigerClawButtonId = "TigerClaw";
    public const string TheFatDragonButtonId = "TheFatDragon";
    public const string HoverBoardButtonId = "HoverBoard";
    public const string StolenCapeButtonId = "StolenCape";
    public const string UFOFromPlutoButtonId = "UFOFromPluto";
    public const string SurvivalModeButtonId = "SurvivalMode";

    /// <summary>
    /// These strings are appended after a button id: GoldenStaff's level is stored under
    /// "GoldenStaffLevel" and its next price under "GoldenStaffBottlesCount".
    /// </summary>
    public const string LevelPlayerPrefsPrefix = "Level";
    public const string BottlesCountPlayerPrefsPrefix = "BottlesCount";
    public const string IsBoughtPlayerPrefsPostfix = "IsBought";
    /// <summary>
    /// Holds the chosen vehicle as its PersonController.PlayerVehicle integer value;
    /// SelectPlayerVehicle writes it and InitButtons compares against it to decide which vehicle
    /// row starts selected.
    /// </summary>
    public const string PlayerVehicleKey = "PlayerVehicle";

    #region Purchase Info

    private static string[] InAppPurchaseIds =
    {
        UpgradeEverythingInAppPurchaseId, 
        UpgradeEverythingInAppPurchaseId1,
        UpgradeEverythingInAppPurchaseId2,
        UpgradeEverythingInAppPurchaseId3,
        UpgradeEverythingInAppPurchaseId4,
        UpgradeEverythingInAppPurchaseId5
    };

    private static string UpgradeEverythingInAppPurchaseId  = "com.ellavel.upgradeEverything1";
    private static string UpgradeEverythingInAppPurchaseId1 = "com.ellavel.upgradeEverything2";
    private static string UpgradeEverythingInAppPurchaseId2 = "com.ellavel.upgradeEverything3";
    private static string UpgradeEverythingInAppPurchaseId3 = "com.ellavel.upgradeEverything4";
    private static string UpgradeEverythingInAppPurchaseId4 = "com.ellavel.upgradeEverything5";
    private static string UpgradeEverythingInAppPurchaseId5 = "com.ellavel.lives";

    #endregion

    /// <summary>
    /// Price of the next power-up upgrade, indexed by level: a new power-up costs entry 0 (1000),
    /// and after reaching level n (1 to 4) the saved price becomes entry n, so going from level 4
    /// to 5 costs 15000. The five entries match MaxPowerUpLevel.
    /// </summary>
    private static readonly int[] PowerUpUpgradePrices = { 1000, 3000, 8000, 10000, 15000 };

    /// <summary>
    /// Gems credited by BuyBottles whenever the billing callback reports a paid purchase.
    /// </summary>
    private const int UpgradeEverythingBottlesQuantity = 300000;
    
    /// <summary>
    /// Layout and art set in the inspector; Start copies the skins, fonts and textures into every
    /// StoreButton, while the Rect fields are unscaled and pass through Tools.ScaleRect when drawn.
    /// </summary>
    public GUISkin menuSkin;
    public GUISkin inGameSkin;
    public GUISkin optionsSkin;
    public Font bottlesFont;
    public Font buttonNameFont;
    public Font descriptionFont;
    public Rect bottlesRect;
    public Rect bottlesIconRect;
    public Rect getBottlesButtonRect;
    public Rect backButtonRect;
    public Rect bannerRect;
    public Rect labelsRect;
    public StoreButtonInfo buttonsInfo;
    public StoreButtonInfo buttonsCheckedInfo;
    public float labelsTopPadding;
    public float labelsBottomPadding;
    public float buttonsPadding;
    public Texture2D buttonBackground;
    public Texture2D iconBackground;
    public Texture2D bottleIcon;
    public Texture2D levelIconOn;
    public Texture2D levelIconOff;
    /// <summary>
    /// Upper bound for a power-up's Level; reaching it marks the item bought and blocks further
    /// upgrades, and DisplayButton draws this many level pips.
    /// </summary>
    public const int MaxPowerUpLevel = 5;
    public Texture2D bannerTexture;
    public GUIStyle customGUIStyle;

    /// <summary>
    /// Reports whether a vehicle may be used. Only HoverBoard, StolenCape and UFOFromPluto are
    /// checked against the saved flag; every other value, such as TheFatDragon, counts as owned.
    /// </summary>
    public static bool IsVehicleBought(PersonController.PlayerVehicle vehicle)
    {
        string key = null;
        switch (vehicle)
        {
            case PersonController.PlayerVehicle.HoverBoard:
                key = HoverBoardButtonId;
                break;
            case PersonController.PlayerVehicle.StolenCape:
                key = StolenCapeButtonId;
                break;
            case PersonController.PlayerVehicle.UFOFromPluto:
                key = UFOFromPlutoButtonId;
                break;
        }

        if (key == null)
        {
            return true;
        }
        
        // PlayerPrefs.GetInt returns 0 for a missing key, so a vehicle never bought reads as not
        // owned; MarkItemAsBought writes 1 under this same key.
        return PlayerPrefs.GetInt(key + IsBoughtPlayerPrefsPostfix) != 0;
    }

    /// <summary>
    /// Rebuilds the button list from PlayerPrefs each time Start runs; the event subscriptions made
    /// here are how buy and select clicks reach this controller.
    /// </summary>
    private void Start()
    {
        // GetComponent looks only on this GameObject, so a MenuScreen must sit beside this
        // component or this line throws.
        GetComponent<MenuScreen>().OnScrollViewGUI += DisplayContent;
        // InitButtons must run before the loop because it replaces StoreButton.Instance, whose
        // Buttons list is iterated next.
        StoreButton.InitButtons();

        foreach (StoreButton button in StoreButton.Instance.Buttons)
        {
            button.ButtonBackground = buttonBackground;
            button.MenuSkin = menuSkin;
            button.Info = buttonsInfo;
            button.CheckedInfo = buttonsCheckedInfo;
            button.OptionsSkin = optionsSkin;
            button.InGameSkin = inGameSkin;
            button.ButtonNameFont = buttonNameFont;
            button.DescriptionFont = descriptionFont;
            button.IconBackground = iconBackground;
            button.BottleIcon = bottleIcon;
            button.LevelIconOn = levelIconOn;
            button.LevelIconOff = levelIconOff;
            button.OnBuyButtonClicked += OnBuyButtonClicked;
            button.OnStoreItemSelected += OnStoreItemSelected;
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Draws the fixed header outside the scroll view: the banner purchase button, the gem counter
    /// and icon, and buttons that switch the select-mode scene to the gems menu or back to the main
    /// menu.
    /// </summary>
    private void OnGUI()
    {
        // The banner is a button with no text, styled by customGUIStyle; a click always requests
        // the first upgrade product id.
        if (AudioController.ButtonSound(Tools.ScaleRect(bannerRect), string.Empty, customGUIStyle))
        {
            BuyBottles(UpgradeEverythingInAppPurchaseId);
        }
        
        GUI.skin = menuSkin;
        var gemStyle = new GUIStyle
        {
            font = bottlesFont,
            fontSize = 30,
			alignment = TextAnchor.MiddleRight,
            normal = { textColor = new Color(219f/255f, 141f/255f, 0f) }
        };
        
        // N0 prints the total with digit grouping and no decimals, e.g. 300000 as 300,000 under an
        // English culture.
        GUI.Label(Tools.ScaleRect(bottlesRect), string.Format("{0:N0}", StatsController.Instance.TotalBottles), gemStyle);
        
        var bottleIconStyle = new GUIStyle {normal = {background = bottleIcon}};
        
        // Drawn only to show the icon; the click result is ignored.
        AudioController.ButtonSound(Tools.ScaleRect(bottlesIconRect), string.Empty, bottleIconStyle);

        if (AudioController.ButtonSound(Tools.ScaleRect(getBottlesButtonRect), "Get Gems"))
        {
            SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.BottlesMenu);
        }
        
        if (AudioController.ButtonSound(Tools.ScaleRect(backButtonRect, true), "Back"))
        {
            // Clears the checked row before leaving the store.
            StoreButton.Instance.UncheckAll();
            SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.MainMenu);
        }
    }

    /// <summary>
    /// Draws the three row sections one under another. Each DisplayButtonsSeries call returns a
    /// height that is added to offset, and the next group starts at that scaled offset, so the
    /// sections stack as Powerups, Vehicles &amp; Lives, Unlock Levels. handleTap is passed through
    /// so rows react to taps only when the scroll view allows it.
    /// </summary>
    private void DisplayContent(bool handleTap)
    {
        float offset = 0;

        // GUI.BeginGroup makes coordinates inside the group relative to its top-left corner, which
        // is what shifts each section down by offset.
        GUI.BeginGroup(new Rect(0, Tools.ScaleScalar(offset), Screen.width, Screen.height));
        // One spacing setup is shared by all three sections.
        var info = new MenuScreen.ButtonsSeriesInfo
        {
            buttonsPadding = new Rect(0f, 0f, 0f, buttonsPadding),
            labelBottomPadding = labelsBottomPadding,
            labelTopPadding = labelsTopPadding,
            labelRect = labelsRect
        };
        offset += GetComponent<MenuScreen>().DisplayButtonsSeries("Powerups", StoreButton.Instance.GetButtonsById(new List<string>
        {
            GoldenStaffButtonId,
            WormHoleButtonId,
            WineBoosterButtonId,
            TigerClawButtonId
        }), info, handleTap);
        GUI.EndGroup();
        
        GUI.BeginGroup(new Rect(0, Tools.ScaleScalar(offset), Screen.width, Screen.height));
        offset += GetComponent<MenuScreen>().DisplayButtonsSeries("Vehicles & Lives", StoreButton.Instance.GetButtonsById(new List<string>
        {
            TheFatDragonButtonId,
            HoverBoardButtonId,
            StolenCapeButtonId,
            UFOFromPlutoButtonId
        }), info, handleTap);
        GUI.EndGroup();

        GUI.BeginGroup(new Rect(0, Tools.ScaleScalar(offset), Screen.width, Screen.height));
        offset += GetComponent<MenuScreen>().DisplayButtonsSeries("Unlock Levels", StoreButton.Instance.GetButtonsById(new List<string>
        {
            SurvivalModeButtonId
        }), info, handleTap);
        GUI.EndGroup();
    }

    /// <summary>
    /// Picks which purchase handler OnBuyButtonClicked runs for a row; each row's value is set in
    /// InitButtons.
    /// </summary>
    public enum StoreMenuButtonType
    {
        PowerUp,
        Vehicle,
        Location
    }

    /// <summary>
    /// Buy-click entry point for every row, subscribed in Start; it routes by ButtonType.
    /// </summary>
    private void OnBuyButtonClicked(StoreButton button)
    {
        switch (button.ButtonType)
        {
            case StoreMenuButtonType.PowerUp:
                OnUpgradePowerUpButtonClicked(button);
                break;
            case StoreMenuButtonType.Vehicle:
                OnBuyVehicleButtonClicked(button);
                break;
            case StoreMenuButtonType.Location:
                OnBuyLocationButtonClicked(button);
                break;
        }
    }

    /// <summary>
    /// Raises a power-up by one level if it is below MaxPowerUpLevel and the gem charge succeeds.
    /// Example: at level 2 with price 8000, a successful charge sets Level to 3, saves it, updates
    /// the power-up duration and saves the next price PowerUpUpgradePrices[3] = 10000. At level 4
    /// the charge moves it to 5, which instead marks it bought and reports its achievement. At
    /// level 5 a click does nothing.
    /// </summary>
    private void OnUpgradePowerUpButtonClicked(StoreButton button)
    {
        if (button.Level < MaxPowerUpLevel)
        {
            Debug.Log("Distract gems:" + button.BottlesCount);
            if (StatsController.TakeBottleLikeGameCoins(button.BottlesCount))
            {
                button.Level++;
                // Saved under id + "Level"; InitButtons reads it back with a default of 0.
                PlayerPrefs.SetInt(button.Id + LevelPlayerPrefsPrefix, button.Level);
                // Applies the new level to gameplay right away rather than waiting for the next
                // load.
                PowerUp.SetPowerUpDurationTimeForPowerUpType(button.PowerUpType, button.Level);
                if (button.Level >= MaxPowerUpLevel)
                {
                    MarkItemAsBought(button);
                    ReportButtonAchievement(button);
                }
                else
                {
                    // Level is 1 to 4 here, so the index stays within the five prices.
                    button.BottlesCount = PowerUpUpgradePrices[button.Level];
                    PlayerPrefs.SetInt(button.Id + BottlesCountPlayerPrefsPrefix, button.BottlesCount);
                }
            }
            else
            {
                // Shown whenever TakeBottleLikeGameCoins returns false.
                GetComponent<MenuScreen>().ShowDialog(
                    "Get Gems",
                    "Sorry, you have too few football to purchase the item.",
                    MenuScreen.DialogInfo.DialogButtonsType.Ok);
            }
        }
    }

    /// <summary>
    /// Skips rows whose AchievementId is null, such as TheFatDragon and Survival Mode.
    /// </summary>
    private static void ReportButtonAchievement(StoreButton button)
    {
        if (button.AchievementId != null)
        {
            AchievementsController.ReportAchievement(button.AchievementId);
        }
    }

    /// <summary>
    /// On a successful charge the vehicle is saved as bought, made the active vehicle at once, and
    /// its achievement reported.
    /// </summary>
    private void OnBuyVehicleButtonClicked(StoreButton button)
    {
        if (StatsController.TakeBottleLikeGameCoins(button.BottlesCount))
        {
            MarkItemAsBought(button);
            SelectPlayerVehicle(button);
            ReportButtonAchievement(button);
        }
        else
        {
            GetComponent<MenuScreen>().ShowDialog(
                    "Get Gems",
                    "Sorry, you have too few football to purchase the item.",
                    MenuScreen.DialogInfo.DialogButtonsType.Ok);
        }
    }

    /// <summary>
    /// Locations only get the bought flag; nothing is selected and no achievement is reported.
    /// </summary>
    private void OnBuyLocationButtonClicked(StoreButton button)
    {
        if (StatsController.TakeBottleLikeGameCoins(button.BottlesCount))
        {
            MarkItemAsBought(button);
        }
        else
        {
            GetComponent<MenuScreen>().ShowDialog(
                    "Get Gems",
                    "Sorry, you have too few football to purchase the item.",
                    MenuScreen.DialogInfo.DialogButtonsType.Ok);
        }
    }

    /// <summary>
    /// Runs when a bought row's background is tapped; only vehicle rows change state here, by
    /// becoming the active vehicle.
    /// </summary>
    private static void OnStoreItemSelected(StoreButton button)
    {
        if (button.ButtonType == StoreMenuButtonType.Vehicle)
        {
            SelectPlayerVehicle(button);
        }
    }

    /// <summary>
    /// Sets the flag in memory and in PlayerPrefs under id + "IsBought", the key that both
    /// InitButtons and IsVehicleBought read, then unchecks all rows.
    /// </summary>
    private static void MarkItemAsBought(StoreButton button)
    {
        button.IsBought = true;
        PlayerPrefs.SetInt(button.Id + IsBoughtPlayerPrefsPostfix, 1);
        StoreButton.Instance.UncheckAll();
    }

    /// <summary>
    /// Saves the vehicle's enum value under PlayerVehicleKey, then clears every row's selection
    /// before selecting this one, so at most one row shows Active.
    /// </summary>
    private static void SelectPlayerVehicle(StoreButton button)
    {
        PlayerPrefs.SetInt(PlayerVehicleKey, (int)button.PlayerVehicle);
        StoreButton.Instance.UnselectAll();
        button.IsSelected = true;
    }
    
    /// <summary>
    /// Starts a store purchase for prod_id; the callback credits UpgradeEverythingBottlesQuantity
    /// only when paid is true and does nothing otherwise.
    /// </summary>
    private void BuyBottles(string prod_id)
    {
        InAppBilling.Purchase(prod_id, paid =>
        {
            if (paid)
                AddBottlesToTotalBottlesCount(UpgradeEverythingBottlesQuantity);
        });
    }

    /// <summary>
    /// Crediting itself is done by StatsController.
    /// </summary>
    private static void AddBottlesToTotalBottlesCount(int addBottleCount)
    {
        StatsController.Instance.BuyBottleOnStore(addBottleCount);
    }
    
    /// <summary>
    /// One row of the store list. The static Instance is a container row whose Buttons list holds
    /// the real rows; DisplayButton draws a row and raises OnBuyButtonClicked or
    /// OnStoreItemSelected for the controller.
    /// </summary>
    private class StoreButton : MenuListButton
    {
        /// <summary>
        /// Replaced by each InitButtons call; every other method reaches the rows through it.
        /// </summary>
        public static StoreButton Instance;
        
        public StoreMenuButtonType ButtonType { get; set; }
        public PersonController.PlayerVehicle PlayerVehicle { get; set; }
        public PowerUp.PowerUpType PowerUpType { get; set; }
        /// <summary>
        /// Gem price shown and charged; for power-ups this is the price of the next level.
        /// </summary>
        public int BottlesCount { get; set; }
        /// <summary>
        /// Power-up level from 0 to MaxPowerUpLevel; -1 marks rows without levels, which hides the
        /// level pips and keeps the description always visible.
        /// </summary>
        public int Level { get; set; }
        public String AchievementId { get; set; }
        public GUISkin OptionsSkin { get; set; }
        public GUISkin InGameSkin { get; set; }
        public Font DescriptionFont { get; set; }
        public Texture2D IconBackground { get; set; }
        public Texture2D Icon { get; set; }
        public Texture2D BottleIcon { get; set; }
        public Texture2D LevelIconOn { get; set; }
        public Texture2D LevelIconOff { get; set; }

        public delegate void StoreButtonEventsHandler(StoreButton button);
        public event StoreButtonEventsHandler OnBuyButtonClicked;
        public event StoreButtonEventsHandler OnStoreItemSelected;

        /// <summary>
        /// Builds the nine rows from saved PlayerPrefs values. Power-ups read their level (default
        /// 0), next price (default 1000) and bought flag. TheFatDragon is always bought at price 0;
        /// the other vehicles and the mode have fixed prices and read only their bought flag. A
        /// vehicle row starts selected when its enum value equals the saved PlayerVehicleKey value.
        /// </summary>
        public static void InitButtons()
        {
            Instance = new StoreButton
            {
                Buttons = new List<MenuListButton>
                {
                    new StoreButton
                    {
                        // Id ties the row to its saved keys and to the id lists that
                        // DisplayContent uses to group rows.
                        Id = GoldenStaffButtonId,
                        Name = "Magnet",
                        ButtonType = StoreMenuButtonType.PowerUp,
                        PowerUpType = PowerUp.PowerUpType.GoldenStaff,
                        PlayerVehicle = PersonController.PlayerVehicle.None,
                        BottlesCount = PlayerPrefs.GetInt(GoldenStaffButtonId + BottlesCountPlayerPrefsPrefix, PowerUpUpgradePrices[0]),
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(GoldenStaffButtonId + IsBoughtPlayerPrefsPostfix)),
                        IsSelected = false,
						Description = "Increase the duration of the Magnet",
                        Level = PlayerPrefs.GetInt(GoldenStaffButtonId + LevelPlayerPrefsPrefix, 0),
                        AchievementId = "in.ellavel.gangnamrun.fullyupgrademagnet",
                        Icon = Resources.Load("icon-golden-staff") as Texture2D,
                    },
                    new StoreButton
                    {
                        Id = WormHoleButtonId,
                        Name = "Doodle Doo",
                        ButtonType = StoreMenuButtonType.PowerUp,
                        PowerUpType = PowerUp.PowerUpType.WormHole,
                        PlayerVehicle = PersonController.PlayerVehicle.None,
                        BottlesCount = PlayerPrefs.GetInt(WormHoleButtonId + BottlesCountPlayerPrefsPrefix, PowerUpUpgradePrices[0]),
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(WormHoleButtonId + IsBoughtPlayerPrefsPostfix)),
                        IsSelected = false,
						Description = "Increase the duration of the Doodle Doo",
                        Level = PlayerPrefs.GetInt(WormHoleButtonId + LevelPlayerPrefsPrefix, 0),
                        AchievementId = "in.ellavel.gangnamrun.fullyupgradedoodledoo",
                        Icon = Resources.Load("icon-wormhole") as Texture2D
                    },
                    new StoreButton
                    {
                        Id = WineBoosterButtonId,
                        Name = "Big Bite",
                        ButtonType = StoreMenuButtonType.PowerUp,
                        PowerUpType = PowerUp.PowerUpType.WineBooster,
                        PlayerVehicle = PersonController.PlayerVehicle.None,
                        BottlesCount = PlayerPrefs.GetInt(WineBoosterButtonId + BottlesCountPlayerPrefsPrefix, PowerUpUpgradePrices[0]),
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(WineBoosterButtonId + IsBoughtPlayerPrefsPostfix)),
                        IsSelected = false,
						Description = "Increase the duration of the Big Bite",
                        Level = PlayerPrefs.GetInt(WineBoosterButtonId + LevelPlayerPrefsPrefix, 0),
                        AchievementId = "in.ellavel.gangnamrun.fullyupgrade2xbigbite",
                        Icon = Resources.Load("icon-megabottle") as Texture2D
                    },
                    new StoreButton
                    {
                        Id = TigerClawButtonId,
                        Name = "Shield",
                        ButtonType = StoreMenuButtonType.PowerUp,
                        PowerUpType = PowerUp.PowerUpType.TigerClaw,
                        PlayerVehicle = PersonController.PlayerVehicle.None,
                        BottlesCount = PlayerPrefs.GetInt(TigerClawButtonId + BottlesCountPlayerPrefsPrefix, PowerUpUpgradePrices[0]),
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(TigerClawButtonId + IsBoughtPlayerPrefsPostfix)),
                        IsSelected = false,
						Description = "Increase the duration of the Shield",
                        Level = PlayerPrefs.GetInt(TigerClawButtonId + LevelPlayerPrefsPrefix, 0),
                        AchievementId = "in.ellavel.gangnamrun.fullyupgradeshield",
                        Icon = Resources.Load("icon-lion") as Texture2D
                    },
                    new StoreButton
                    {
                        Id = TheFatDragonButtonId,
                        Name = "The Fat Dragon",
                        ButtonType = StoreMenuButtonType.Vehicle,
                        PowerUpType = PowerUp.PowerUpType.None,
                        PlayerVehicle = PersonController.PlayerVehicle.TheFatDragon,
                        BottlesCount = 0,
                        IsBought = true,
                        IsSelected = PlayerPrefs.GetInt(PlayerVehicleKey, 0) == (int)PersonController.PlayerVehicle.TheFatDragon,
                        Description = "Die once and start again",
                        Level = -1,
						AchievementId = null,
                        Icon = Resources.Load("icon-dragon") as Texture2D
                    },
                    new StoreButton
                    {
                        Id = HoverBoardButtonId,
                        Name = "BMX",
                        ButtonType = StoreMenuButtonType.Vehicle,
                        PowerUpType = PowerUp.PowerUpType.None,
                        PlayerVehicle = PersonController.PlayerVehicle.HoverBoard,
                        BottlesCount = 25000,
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(HoverBoardButtonId + IsBoughtPlayerPrefsPostfix)),
                        IsSelected = PlayerPrefs.GetInt(PlayerVehicleKey, 0) == (int)PersonController.PlayerVehicle.HoverBoard,
                        Description = "2 Lives always when you upgrade\nto BMX",
                        Level = -1,
                        AchievementId = "in.ellavel.gangnamrun.unlockhoverboard",
                        Icon = Resources.Load("icon-hoverboard") as Texture2D
                    },
                    new StoreButton
                    {
                        Id = StolenCapeButtonId,
                        Name = "Stolen Cape",
                        ButtonType = StoreMenuButtonType.Vehicle,
                        PowerUpType = PowerUp.PowerUpType.None,
                        PlayerVehicle = PersonController.PlayerVehicle.StolenCape,
                        BottlesCount = 30000,
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(StolenCapeButtonId + IsBoughtPlayerPrefsPostfix)),
                        IsSelected = PlayerPrefs.GetInt(PlayerVehicleKey, 0) == (int)PersonController.PlayerVehicle.StolenCape,
                        Description = "3 Lives always when you upgrade\nto the Stolen Cape",
                        Level = -1,
                        AchievementId = "in.ellavel.gangnamrun.unlockstolencape",
                        Icon = Resources.Load("icon-stolencape") as Texture2D
                    },
                    new StoreButton
                    {
                        Id = UFOFromPlutoButtonId,
                        Name = "UFO",
                        ButtonType = StoreMenuButtonType.Vehicle,
                        PowerUpType = PowerUp.PowerUpType.None,
                        PlayerVehicle = PersonController.PlayerVehicle.UFOFromPluto,
                        BottlesCount = 45000,
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(UFOFromPlutoButtonId + IsBoughtPlayerPrefsPostfix)),
                        IsSelected = PlayerPrefs.GetInt(PlayerVehicleKey, 0) == (int)PersonController.PlayerVehicle.UFOFromPluto,
                        Description = "5 Lives always when you upgrade\nto the UFO",
                        Level = -1,
                        AchievementId = "in.ellavel.gangnamrun.unlockufofrompluto",
                        Icon = Resources.Load("icon-ufo") as Texture2D
                    },
                    new StoreButton
                    {
                        Id = SurvivalModeButtonId,
                        Name = "Survival Mode",
                        ButtonType = StoreMenuButtonType.Location,
                        PowerUpType = PowerUp.PowerUpType.None,
                        PlayerVehicle = PersonController.PlayerVehicle.None,
                        BottlesCount = 50000,
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt(SurvivalModeButtonId + IsBoughtPlayerPrefsPostfix)),
                        IsSelected = false,
                        Description = "No Gems. No Fly\nThink you can beat this?",
                        Level = -1,
						AchievementId = null,
                        Icon = Resources.Load("icon-survival") as Texture2D
                    }
                }
            };
        }

        /// <summary>
        /// Draws one row at vertical offset padding using the checked or unchecked layout. The buy
        /// hit area is handled first and raises OnBuyButtonClicked; a background tap with handleTap
        /// true checks this row alone and, if it is bought, raises OnStoreItemSelected. Then the
        /// Buy caption, icon, name, price or status, level pips and description are drawn.
        /// </summary>
        public override void DisplayButton(float padding, bool handleTap)
        {
            GUI.skin = MenuSkin;

            // Checked rows use CheckedInfo's rectangles and unchecked rows use Info's; both must
            // hold a StoreButtonInfo or the cast throws.
            var info = (StoreButtonInfo)(IsChecked ? CheckedInfo : Info);
            var optionsButtonStyle = new GUIStyle(OptionsSkin.button)
            {
                font = ButtonNameFont,
                padding = {top = 2}
            };
            // Drawn with an empty label as a hit area; the visible Buy text is drawn later at the
            // same rectangle only for unbought items.
            if (AudioController.ButtonSound(
                Tools.ScaledRect(info.buyButtonRect.x, info.buyButtonRect.y + padding, info.buyButtonRect.width, info.buyButtonRect.height),
                string.Empty, optionsButtonStyle))
            {
                Debug.Log("Buy button '" + Name + "' clicked");
                if (OnBuyButtonClicked != null)
                {
                    OnBuyButtonClicked(this);
                }
            }

            var buttonStyle = new GUIStyle {normal = {background = ButtonBackground}};
            if (AudioController.ButtonSound(
                Tools.ScaledRect(info.backgroundRect.x, info.backgroundRect.y + padding, info.backgroundRect.width, info.backgroundRect.height, true),
                string.Empty, buttonStyle))
            {
                // Taps are ignored when the scroll view passes handleTap as false.
                if (handleTap)
                {
                    // Calling UncheckAll before SetChecked keeps a single checked row.
                    Instance.UncheckAll();
                    SetChecked(this);
                    if (IsBought)
                    {
                        if (OnStoreItemSelected != null)
                        {
                            OnStoreItemSelected(this);
                        }
                    }
                }
            }

            if (!IsBought)
            {
                // Result ignored; this pass only draws the Buy caption.
                AudioController.ButtonSound(
                    Tools.ScaledRect(info.buyButtonRect.x, info.buyButtonRect.y + padding, info.buyButtonRect.width, info.buyButtonRect.height),
                    "Buy", optionsButtonStyle);
            }

            if (Icon != null)
            {
                var iconStyle = new GUIStyle {normal = {background = Icon}};
                AudioController.ButtonSound(
                    Tools.ScaledRect(info.iconRect.x, info.iconRect.y + padding, info.iconRect.width, info.iconRect.height),
                    string.Empty, iconStyle);
            }

            var nameLabelStyle =
                new GUIStyle
                {
                    font = ButtonNameFont,
                    alignment = TextAnchor.MiddleLeft,
                    normal = { textColor = new Color(219f / 255f, 141f / 255f, 0f) }
                };
            GUI.Label(Tools.ScaledRect(info.nameRect.x, info.nameRect.y + padding, info.nameRect.width, info.nameRect.height), Name, nameLabelStyle);

            var priceLabelStyle =
                new GUIStyle
                {
                    font = InGameSkin.font,
                    alignment = TextAnchor.MiddleRight,
                    normal =
                    {
                        textColor = IsBought
                            ? new Color(219f/255f, 141f/255f, 0f)
                            : new Color(219f/255f, 141f/255f, 0f)
                    }
                };
            // Status text: unbought rows show the price, bought and selected rows show Active, and
            // other bought rows show Bought.
            var priceText = string.Empty;
            if (!IsBought)
            {
                priceText = string.Format("{0:N0}", BottlesCount);
            }
            else if (IsSelected)
            {
                priceText = "Active";
            }
            else
            {
                priceText = "Bought";
            }

            GUI.Label(Tools.ScaledRect(info.bottlesRect.x, info.bottlesRect.y + padding, info.bottlesRect.width, info.bottlesRect.height),
                priceText, priceLabelStyle);

            if (!IsBought)
            {
                var bottleStyle = new GUIStyle { normal = { background = BottleIcon } };
                AudioController.ButtonSound(
                    Tools.ScaledRect(info.bottleIconRect.x, info.bottleIconRect.y + padding, info.bottleIconRect.width, info.bottleIconRect.height),
                    string.Empty, bottleStyle);
            }

            // Draws MaxPowerUpLevel pips, stepping right by levelIconPaddingX; pip i is lit when i
            // is below Level, so Level 3 lights pips 0 to 2 and leaves 3 and 4 dim.
            if (Level > -1)
            {
                for (var i = 0; i != StoreMenuController.MaxPowerUpLevel; i++)
                {
                    var levelStyle = new GUIStyle
                    {
                        normal = { background = i <= Level - 1 ? LevelIconOn : LevelIconOff }
                    };
                    AudioController.ButtonSound(
                        Tools.ScaledRect(info.levelIconRect.x + i * info.levelIconPaddingX, info.levelIconRect.y + padding, info.levelIconRect.width, info.levelIconRect.height),
                        string.Empty, levelStyle);
                }
            }

            // Rows without levels always show their description; power-up rows show it only while
            // checked.
            if (Level == -1 || IsChecked)
            {
                var descriptionLabelStyle =
                    new GUIStyle
                    {
                        font = DescriptionFont,
                        alignment = TextAnchor.MiddleLeft,
                        normal = { textColor = new Color(0f, 0f, 0f) }
                    };
                // Level -1 rows take the description position from the unchecked layout even when
                // checked, while power-ups use the layout chosen above.
                var descriptionInfo = Level == -1 ? (StoreButtonInfo)Info : info;
                GUI.Label(
                    Tools.ScaledRect(descriptionInfo.descriptionRect.x, descriptionInfo.descriptionRect.y + padding, descriptionInfo.descriptionRect.width, descriptionInfo.descriptionRect.height),
                    Description, descriptionLabelStyle);
            }
        }
    }
    
    /// <summary>
    /// Per-row layout in unscaled units, serializable so it can be edited in the inspector;
    /// DisplayButton adds the row padding to each y value and scales with Tools.ScaledRect.
    /// </summary>
    [Serializable]
    public class StoreButtonInfo : MenuListButton.ButtonInfo
    {
        public Rect iconRect;
        public Rect iconPadding;
        public Rect iconBackgroundRect;
        public Rect bottlesRect;
        public Rect descriptionRect;
        public Rect bottleIconRect;
        public Rect levelIconRect;
        /// <summary>
        /// Horizontal distance between consecutive level pips.
        /// </summary>
        public float levelIconPaddingX;
        public Rect buyButtonRect;
    }
}
