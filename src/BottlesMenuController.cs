/*
 * Runs the chips store screen. Start builds a static list of pack and social-reward buttons,
 * copies the inspector skins, fonts and layout into each one, and subscribes to their click event
 * and to the menu screen's non-scroll GUI event. On each GUI pass, DisplayContent draws the paid
 * packs as a series through MenuScreen, while OnGUI draws a banner and a back button. A tapped row
 * raises BottlesButtonClicked, which OnBottlesButtonClicked routes by type and id to a purchase
 * request or a social reward. Social rewards add chips through StatsController and persist a
 * bought flag in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class BottlesMenuController : MonoBehaviour
{
    #region SocialPromotionTexts

    /// <summary>
    /// These are the ids of the five paid pack rows; DisplayContent passes exactly these five to
    /// choose which rows appear in the paid series.
    /// </summary>
    private const string UpgradeEverythingButtonId = "UpgradeEverything";
    private const string UpgradeEverythingButtonId1 = "UpgradeEverything1";
    private const string UpgradeEverythingButtonId2 = "UpgradeEverything2";
    private const string UpgradeEverythingButtonId3 = "UpgradeEverything3";
    private const string UpgradeEverythingButtonId4 = "UpgradeEverything4";

    /// <summary>
    /// Each paid row carries one of these product ids and hands it to BuyBottles when clicked,
    /// while the banner in OnGUI always uses the first.
    /// </summary>
    private static string UpgradeEverythingInAppPurchaseId = "com.ellavel.upgradeEverything1";
    private static string UpgradeEverythingInAppPurchaseId1 = "com.ellavel.upgradeEverything2";
    private static string UpgradeEverythingInAppPurchaseId2 = "com.ellavel.upgradeEverything3";
    private static string UpgradeEverythingInAppPurchaseId3 = "com.ellavel.upgradeEverything4";
    private static string UpgradeEverythingInAppPurchaseId4 = "com.ellavel.upgradeEverything5";
    private static string UpgradeEverythingInAppPurchaseId5 = "com.ellavel.lives";

    private static string[] InAppPurchaseIds = new string[]{
        UpgradeEverythingInAppPurchaseId,
        UpgradeEverythingInAppPurchaseId1,
        UpgradeEverythingInAppPurchaseId2,
        UpgradeEverythingInAppPurchaseId3,
        UpgradeEverythingInAppPurchaseId4,
        UpgradeEverythingInAppPurchaseId5
   };

    /// <summary>
    /// Chip amounts for the five packs are shown on each row with thousands grouping, so 45000
    /// appears as 45,000 under an English culture.
    /// </summary>
    private const int UpgradeEverythingBottlesQuantity = 7500;
    private const int UpgradeEverythingBottlesQuantity1 = 45000;
    private const int UpgradeEverythingBottlesQuantity2 = 180000;
    private const int UpgradeEverythingBottlesQuantity3 = 500000;
    private const int UpgradeEverythingBottlesQuantity4 = 1200000;

    /// <summary>
    /// Social ids are matched in OnBottlesButtonClicked and MarkButtonAsBought. With IsBought
    /// appended, they also form the PlayerPrefs keys that InitButtons reads, so renaming one breaks
    /// both the routing and the saved flag.
    /// </summary>
    private const string ShareOnFacebookButtonId = "ShareOnFacebook";
    private const int ShareOnFacebookBottlesQuantity = 500;

    private const string ShareOnTwitterButtonId = "ShareOnTwitter";
    private const int ShareOnTwitterBottlesQuantity = 500;

    private const string LikeOnFacebookButtonId = "LikeOnFacebook";
    private const int LikeOnFacebookBottlesQuantity = 1000;

    private const string FollowOnTwitterButtonId = "FollowOnTwitter";
    private const int FollowOnTwitterBottlesQuantity = 1000;
    
    private const string SubscribeOnYoutubeButtonId = "SubscribeOnYoutube";
    private const int SubscribeOnYoutubeBottlesQuantity = 1000;

    private const string ReviewInAppStoreButtonId = "ReviewInAppStore";
    private const int ReviewInAppStoreBottlesQuantity = 500;

    /// <summary>
    /// This constant is appended after the id: LikeOnFacebook becomes LikeOnFacebookIsBought, the
    /// same key InitButtons reads back.
    /// </summary>
    private const string IsBoughtPlayerPrefsPostfix = "IsBought";

    #endregion

    public GUISkin menuSkin;
    public GUISkin optionsSkin;
    public GUISkin inGameSkin;

    public Texture2D buttonBackground;
    public BottlesButtonInfo buttonsInfo;
    public Font buttonNameFont;
    public MenuScreen.ButtonsSeriesInfo seriesInfo;

    public Rect backButtonRect;
    public Rect bannerRect;
    public GUIStyle customGUIStyle;

    private static Dictionary<string, int> bottlesQuantities = new Dictionary<string, int>
    {
        { UpgradeEverythingInAppPurchaseId, UpgradeEverythingBottlesQuantity },
        { UpgradeEverythingInAppPurchaseId1, UpgradeEverythingBottlesQuantity1 },
        { UpgradeEverythingInAppPurchaseId2, UpgradeEverythingBottlesQuantity2 },
        { UpgradeEverythingInAppPurchaseId3, UpgradeEverythingBottlesQuantity3 },
        { UpgradeEverythingInAppPurchaseId4, UpgradeEverythingBottlesQuantity4 }
    };

    /// <summary>
    /// Holds the layout for one store row, extending the shared list-button info; every rect goes
    /// through Tools.ScaledRect with the row's vertical padding added to y.
    /// </summary>
    [System.Serializable]
    public class BottlesButtonInfo : MenuListButton.ButtonInfo
    {
        public Rect iconRect;
        public Rect bottlesRect;
        public Rect priceRect;
        public Font priceFont;
        public Rect iconPadding;
        public Rect buyButtonRect;
    }

    public enum BottlesButtonType
    {
        InAppPurchase,
        SocialPromotion
    }

    /// <summary>
    /// Represents one store row. A single static Instance acts as the container whose Buttons list
    /// holds the real rows, and its UncheckAll clears the selection across all of them.
    /// </summary>
    private class BottlesButton : MenuListButton
    {
        /// <summary>
        /// DisplayButton raises this event when the row background is tapped while taps are
        /// handled; the controller subscribes to it in Start.
        /// </summary>
        public delegate void BottlesButtonEventsHandler(BottlesButton button);

        public event BottlesButtonEventsHandler BottlesButtonClicked;

        public static BottlesButton Instance;

        public bool IsFree { get; set; }

        public int BottlesCount { get; set; }

        /// <summary>
        /// Price is shown as a dollar label with two decimals, so 0.99f appears as $0.99; the store
        /// product itself is identified by InAppPurchaseId.
        /// </summary>
        public float Price { get; set; }

        public Texture2D Icon { get; set; }

        public BottlesButtonType ButtonType { get; set; }

        public string InAppPurchaseId { get; set; }

        #region Custom skins

        public GUISkin InGameSkin { get; set; }

        public GUISkin OptionsSkin { get; set; }

        #endregion

        /// <summary>
        /// Each call replaces the static container, so rows built earlier and the handlers attached
        /// to them are dropped; Start must call this before anything touches Instance. Paid rows
        /// always start not bought. Each social row reads its flag from PlayerPrefs, where a
        /// missing key gives 0 and therefore false, and any nonzero value gives true.
        /// </summary>
        public static void InitButtons()
        {
            Instance = new BottlesButton
                       {
                           Buttons = new List<MenuListButton>
                                     {
                                         new BottlesButton
                                         {
                                             Id = UpgradeEverythingButtonId,
                                             Name = "Get 7500 Chips",
                                             BottlesCount = UpgradeEverythingBottlesQuantity,
                                             IsBought = false,
                                             Price = 0.99f,
                                             ButtonType = BottlesButtonType.InAppPurchase,
                                             InAppPurchaseId = UpgradeEverythingInAppPurchaseId                                             
                                         },
                                         new BottlesButton
                                         {
                                             Id = UpgradeEverythingButtonId1,
                                             Name = "Get 45000 Chips",
                                             BottlesCount = UpgradeEverythingBottlesQuantity1,
                                             IsBought = false,
                                             Price = 4.99f,
                                             ButtonType = BottlesButtonType.InAppPurchase,
                                             InAppPurchaseId = UpgradeEverythingInAppPurchaseId1                                             
                                         },
                                         new BottlesButton
                                         {
                                             Id = UpgradeEverythingButtonId2,
                                             Name = "Get 180000 Chips",
                                             BottlesCount = UpgradeEverythingBottlesQuantity2,
                                             IsBought = false,
                                             Price = 19.99f,
                                             ButtonType = BottlesButtonType.InAppPurchase,
                                             InAppPurchaseId = UpgradeEverythingInAppPurchaseId2                                             
                                         },
									     new BottlesButton
                                         {
                                             Id = UpgradeEverythingButtonId3,
                                             Name = "Get 500000 Chips",
                                             BottlesCount = UpgradeEverythingBottlesQuantity3,
                                             IsBought = false,
                                             Price = 49.99f,
                                             ButtonType = BottlesButtonType.InAppPurchase,
                                             InAppPurchaseId = UpgradeEverythingInAppPurchaseId3
                                         },
                                         new BottlesButton
                                         {
                                             Id = UpgradeEverythingButtonId4,
                                             Name = "Get 1200000 Chips",
                                             BottlesCount = UpgradeEverythingBottlesQuantity4,
                                             IsBought = false,
                                             Price = 99.99f,
                                             ButtonType = BottlesButtonType.InAppPurchase,
                                             InAppPurchaseId = UpgradeEverythingInAppPurchaseId4
                                         },
                                         
                                         
                                         #region SocialIntegration

                                         new BottlesButton
                                         {
                                             Id = ShareOnFacebookButtonId,
                                             Name = "Share Gangnam Run",
                                             BottlesCount = ShareOnFacebookBottlesQuantity,                                             
                                             IsBought = System.Convert.ToBoolean(PlayerPrefs.GetInt(ShareOnFacebookButtonId + IsBoughtPlayerPrefsPostfix)),
                                             Icon = Resources.Load("facebook-share") as Texture2D,
                                             ButtonType = BottlesButtonType.SocialPromotion
                                         },
                                         new BottlesButton
                                         {
                                             Id = ShareOnTwitterButtonId,
                                             Name = "Tweet Gangnam Run",
                                             BottlesCount = ShareOnTwitterBottlesQuantity,                                             
                                             IsBought = System.Convert.ToBoolean(PlayerPrefs.GetInt(ShareOnTwitterButtonId + IsBoughtPlayerPrefsPostfix)),
                                             Icon = Resources.Load("twitter-share") as Texture2D,
                                             ButtonType = BottlesButtonType.SocialPromotion
                                         },
                                         new BottlesButton
                                         {
                                             Id = LikeOnFacebookButtonId,
                                             Name = "Like On Facebook",                                             
                                             IsBought = System.Convert.ToBoolean(PlayerPrefs.GetInt(LikeOnFacebookButtonId + IsBoughtPlayerPrefsPostfix)),
                                             BottlesCount = LikeOnFacebookBottlesQuantity,
                                             Icon = Resources.Load("facebook-like") as Texture2D,
                                             ButtonType = BottlesButtonType.SocialPromotion
                                         },
                                         new BottlesButton
                                         {
                                             Id = FollowOnTwitterButtonId,
                                             Name = "Follow On Twitter",
                                             IsBought = System.Convert.ToBoolean(PlayerPrefs.GetInt(FollowOnTwitterButtonId + IsBoughtPlayerPrefsPostfix)),
                                             BottlesCount = FollowOnTwitterBottlesQuantity,
                                             Icon = Resources.Load("twitter-follow") as Texture2D,
                                             ButtonType = BottlesButtonType.SocialPromotion
                                         },
                                         new BottlesButton
                                         {
                                             Id = SubscribeOnYoutubeButtonId,
                                             Name = "Subscribe On YouTube",                                             
                                             IsBought = System.Convert.ToBoolean(PlayerPrefs.GetInt(SubscribeOnYoutubeButtonId + IsBoughtPlayerPrefsPostfix)),
                                             BottlesCount = SubscribeOnYoutubeBottlesQuantity,
                                             Icon = Resources.Load("youtube-subscribe") as Texture2D,
                                             ButtonType = BottlesButtonType.SocialPromotion
                                         },
                                         #endregion
                                     }
                           };
        }

        /// <summary>
        /// Draws one row at vertical offset padding: a Buy button that only logs, a tappable
        /// background that selects the row and raises the click event, an optional icon, the name
        /// shifted right past the icon, the chip count and the price.
        /// </summary>
        public override void DisplayButton(float padding, bool handleTap)
        {
            GUI.skin = MenuSkin;

            var info = (BottlesButtonInfo) Info;

            #region buy button

            // Copies the options skin's button style, so changing its font and top padding leaves
            // the shared skin untouched.
            var buyButtonStyle = new GUIStyle(OptionsSkin.button) { font = ButtonNameFont };
            buyButtonStyle.padding.top = 2;

            if (GUI.Button(Tools.ScaledRect(info.buyButtonRect.x, info.buyButtonRect.y + padding, info.buyButtonRect.width, info.buyButtonRect.height, false, false), "Buy", buyButtonStyle))
            {
                Debug.Log("Buy button '" + Name + "' clicked");
            }
            #endregion

            #region background
            var backgroundStyle = new GUIStyle();
            backgroundStyle.normal.background = ButtonBackground;

            // ButtonSound runs before handleTap is tested, so the background is drawn either way,
            // but selection and the event happen only when handleTap is true.
            if(AudioController.ButtonSound(Tools.ScaledRect(info.backgroundRect.x, info.backgroundRect.y + padding, info.backgroundRect.width, info.backgroundRect.height, true, false), string.Empty, backgroundStyle) && handleTap)
            {
                // Clearing every row before checking this one leaves exactly one row selected.
                Instance.UncheckAll();
                SetChecked(this);

                // The null check avoids raising the event when nothing has subscribed.
                if (BottlesButtonClicked != null) BottlesButtonClicked(this);
            }
            #endregion

            #region icon
            if (Icon != null)
            {
                var iconStyle = new GUIStyle();
                iconStyle.normal.background = Icon;

                // The icon's click result is ignored; only the background tap selects the row.
                AudioController.ButtonSound(Tools.ScaledRect(info.iconRect.x, info.iconRect.y + padding, info.iconRect.width, info.iconRect.height, false, false), string.Empty, iconStyle);
            }
            #endregion

            #region name
            var nameStyle = new GUIStyle();
            nameStyle.font = ButtonNameFont;
            nameStyle.fontSize = 30;
            nameStyle.alignment = TextAnchor.MiddleLeft;

            nameStyle.normal.textColor = new Color(0.8588235f, 0.5529412f, 0f);

            // With an icon, the name moves right by iconRect.width plus iconPadding.width, so 100
            // plus 20 places it 120 units further right; without an icon it starts at nameRect.x.
            GUI.Label(
                Tools.ScaledRect(info.nameRect.x + (Icon != null ? info.iconPadding.width + info.iconRect.width : 0f), info.nameRect.y + padding, info.nameRect.width, info.nameRect.height, false, false),
                Name,
                nameStyle);
            #endregion

            #region bottlesCount
            var bottlesCountStyle = new GUIStyle()
            {
                font = InGameSkin.font,
                alignment = TextAnchor.MiddleRight,
                normal = { textColor = new Color(0.8588235f, 0.5529412f, 0f) }
            };
            // The N0 format groups thousands and drops decimals, so 1200000 shows as 1,200,000
            // under an English culture.
            GUI.Label(Tools.ScaledRect(info.bottlesRect.x, info.bottlesRect.y + padding, info.bottlesRect.width, info.bottlesRect.height, false, false), string.Format("{0:N0}", BottlesCount), bottlesCountStyle);
            #endregion

            #region priceAmount
            var priceAmountStyle = new GUIStyle()
            {
                font = info.priceFont,
                alignment = TextAnchor.MiddleRight,
                normal = { textColor = new Color(0.8588235f, 0.5529412f, 0f) }
            };
            // The dollar sign is literal whatever the culture, followed by two decimals, so 19.99f
            // shows as $19.99.
            GUI.Label(Tools.ScaledRect(info.priceRect.x, info.priceRect.y + padding, info.priceRect.width, info.priceRect.height, false, false), string.Format("${0:0.00}", Price), priceAmountStyle);
            #endregion
        }
    }

    private static bool IsIpad()
    {
        return false;
    }

	// Use this for initialization
	private void Start ()
	{
        // Subscribe on Menu events
        this.GetComponent<MenuScreen>().OnNonScrollViewGUI += DisplayContent;

        // Init bottles buttons with bottles transitions data
        BottlesButton.InitButtons();
        // Every row uses the same info for both the normal and the checked layout, so selection
        // does not change its geometry. The click handler is attached to the fresh rows that
        // InitButtons just built.
        foreach (BottlesButton button in BottlesButton.Instance.Buttons)
        {
            // Set common params
            button.ButtonBackground = buttonBackground;
            button.MenuSkin = menuSkin;
            button.Info = buttonsInfo;
            button.CheckedInfo = buttonsInfo;
            button.OptionsSkin = optionsSkin;
            button.InGameSkin = inGameSkin;
            button.ButtonNameFont = buttonNameFont;

            // Catch the clicking event
            button.BottlesButtonClicked += OnBottlesButtonClicked;
        }
	}

    void OnEnable()
    {
        
    }

    void OnDisable()
    {
        
    }

	// Update is called once per frame
    private void Update () 
    {
	    
	}

    /// <summary>
    /// Draws the paid series inside a group shifted down by the scaled 80-unit padding. Only the
    /// five paid pack ids are passed, through GetNonBoughtButtonsById, so social rows are never
    /// offered to this series.
    /// </summary>
    private void DisplayContent(bool handleTap)
    {
        float padding = 80f;
        GUI.BeginGroup(new Rect(0f, Tools.ScaleScalar(padding), Screen.width, Screen.height));
        {
            padding += this.GetComponent<MenuScreen>().DisplayButtonsSeries("Paid Chips", BottlesButton.Instance.GetNonBoughtButtonsById(new List<string> { UpgradeEverythingButtonId, UpgradeEverythingButtonId1, UpgradeEverythingButtonId2, UpgradeEverythingButtonId3, UpgradeEverythingButtonId4 }), seriesInfo, handleTap);
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Runs directly in OnGUI rather than through the menu event, so the banner and back button do
    /// not depend on handleTap.
    /// </summary>
    private void OnGUI()
    {
        GUI.skin = menuSkin;

        // The banner always requests the first pack's product id, whichever row is selected.
        if(AudioController.ButtonSound(Tools.ScaleRect(bannerRect), string.Empty, customGUIStyle))
        {
            BuyBottles( UpgradeEverythingInAppPurchaseId);
        }

        if (AudioController.ButtonSound(Tools.ScaleRect(backButtonRect, true, false), "Back"))
        {
            // Clears the selection before leaving, so the screen reopens with no row checked.
            BottlesButton.Instance.UncheckAll();
            SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.StoreMenu);
        }
    }

    /// <summary>
    /// Paid rows go to BuyBottles with their product id. Social rows are routed by id, and an id
    /// with no matching case does nothing.
    /// </summary>
    private void OnBottlesButtonClicked(BottlesButton button)
    {
        switch (button.ButtonType)
        {
            case BottlesButtonType.InAppPurchase:
                BuyBottles(button.InAppPurchaseId);
                break;
                
            case BottlesButtonType.SocialPromotion:
                switch (button.Id)
                {
                    case ShareOnFacebookButtonId:
                        ShareOnFacebook();
                        break;

                    case ShareOnTwitterButtonId:
                        ShareOnTwitter();
                        break;

                    case LikeOnFacebookButtonId:
                        LikeOnFacebook();
                        break;

                    case FollowOnTwitterButtonId:
                        FollowOnTwitter();
                        break;

                    case SubscribeOnYoutubeButtonId:
                        SubscribeOnYoutube();
                        break;

                    case ReviewInAppStoreButtonId:
                        ReviewInAppStore();
                        break;
                }
                break;
        }
    }

    private void BuyBottles(string prod_id)
    {
        InAppBilling.Purchase(prod_id, paid =>
        {
            if (paid)
                AddBottlesToTotalBottlesCount(bottlesQuantities[prod_id]);
        });
    }

    #region SocialPromotion

    private static void ShareOnFacebook()
    {
    }

    private static void ShareOnTwitter()
    {
    }

    /// <summary>
    /// Each social reward credits its chip amount through StatsController and then marks its row as
    /// bought, so the flag survives restarts.
    /// </summary>
    private static void LikeOnFacebook()
    {
        AddBottlesToTotalBottlesCount(LikeOnFacebookBottlesQuantity);
        MarkButtonAsBought(LikeOnFacebookButtonId);
    }

    private static void FollowOnTwitter()
    {
        AddBottlesToTotalBottlesCount(FollowOnTwitterBottlesQuantity);
        MarkButtonAsBought(FollowOnTwitterButtonId);
    }

    private static void SubscribeOnYoutube()
    {
        AddBottlesToTotalBottlesCount(SubscribeOnYoutubeBottlesQuantity);
        MarkButtonAsBought(SubscribeOnYoutubeButtonId);        
    }

    private static void ReviewInAppStore()
    {
        AddBottlesToTotalBottlesCount(ReviewInAppStoreBottlesQuantity);
        MarkButtonAsBought(ReviewInAppStoreButtonId);
    }

    /// <summary>
    /// Every reward credits chips through this one path; StatsController.Instance must exist when a
    /// reward fires.
    /// </summary>
    private static void AddBottlesToTotalBottlesCount(int addBottleCount)
    {
        StatsController.Instance.BuyBottleOnStore(addBottleCount);
    }

    /// <summary>
    /// Scans every row instead of stopping at the first match, so duplicate ids would all be
    /// marked; an id with no row changes nothing and writes no key.
    /// </summary>
    private static void MarkButtonAsBought(string buttonId)
    {
        foreach (var button in BottlesButton.Instance.Buttons)
        {
            if (button.Id == buttonId)
            {
                Debug.Log(button.Id);
                button.IsBought = true;
                // Stores 1 under the id plus IsBought, the key that InitButtons converts back to
                // true.
                PlayerPrefs.SetInt(button.Id + IsBoughtPlayerPrefsPostfix, 1);
            }
        }
    }
    
    #endregion
}
