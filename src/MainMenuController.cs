/*
 * Draws the main menu with immediate-mode GUI and, on start, sets up ads and platform sign-in.
 * Each OnGUI pass stacks five buttons below buttonsPos. Four of them hand a menu type to
 * SelectModeSceneController.Instance, which switches the visible screen. While a scene is loading,
 * a "Loading..." label replaces the buttons. Start sets a default for a preference key and starts
 * RevMob only for players who have not upgraded. It shows a fullscreen ad on the first Start of a
 * run and, on Android, signs the user in through Social, whose success callback then requests
 * leaderboard scores.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

public class MainMenuController : MonoBehaviour {
	
	public GUISkin menuSkin;
    public Vector2 buttonsSize;
    public Vector2 buttonsPos;
    public float buttonsPaddingY;
    private int removead;

    public Texture2D presentsTexture;
    public float presentsTextureWidth;

    /// <summary>
    /// Static, so it keeps its value when the menu scene is loaded again; only the first Start call
    /// in a run of the app reaches the fullscreen ad.
    /// </summary>
    private static bool isInitialized=false;

    private static string LeaderboardID = "com.solnetec.hs";
    static string UpgradeEverythingInAppPurchaseId = "com.ellavel.upgradeEverything1";
    static string UpgradeEverythingInAppPurchaseId1 = "com.ellavel.upgradeEverything2";
    static string UpgradeEverythingInAppPurchaseId2 = "com.ellavel.upgradeEverything3";
    static string UpgradeEverythingInAppPurchaseId3 = "com.ellavel.upgradeEverything4";
    static string UpgradeEverythingInAppPurchaseId4 = "com.ellavel.upgradeEverything5";
    static string UpgradeEverythingInAppPurchaseId5 = "com.ellavel.lives";
    /// <summary>
    /// Static initializers run in textual order, so the six id strings above are already assigned
    /// when this array is built.
    /// </summary>
    private static readonly string[] InAppPurchaseIds = { UpgradeEverythingInAppPurchaseId, UpgradeEverythingInAppPurchaseId1, UpgradeEverythingInAppPurchaseId2, UpgradeEverythingInAppPurchaseId3, UpgradeEverythingInAppPurchaseId4, UpgradeEverythingInAppPurchaseId5 };

    /// <summary>
    /// Handed to RevMob.Start in Start; it holds a single entry keyed "Android".
    /// </summary>
    private static readonly Dictionary<string, string> revMobAppIds = new Dictionary<string, string>
    {
        {"Android", "YOUR_REVMOB_APP_ID"}
    };

    private RevMob revmob;

    private void OnGUI()
    {
        GUI.skin=menuSkin;
        // While a scene is loading the buttons are not drawn, so no further menu switch can be
        // clicked mid-load.
        if (!Application.isLoadingLevel)
        {
            
            // Buttons start 70 units above buttonsPos.y and each next one moves down by
            // buttonsPaddingY; with buttonsPos.y 300 and padding 60 they sit at 230, 290, 350, 410
            // and 470 before Tools.ScaledRect scales them.
            float buttonsDelta = -70;
            if (AudioController.ButtonSound(Tools.ScaledRect(buttonsPos.x, buttonsPos.y + buttonsDelta, Mathf.RoundToInt(buttonsSize.x), Mathf.RoundToInt(buttonsSize.y)), "Play"))
            {
                SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.LocationMenu);
            }

            buttonsDelta += buttonsPaddingY;
            if (AudioController.ButtonSound(Tools.ScaledRect(buttonsPos.x, buttonsPos.y + buttonsDelta, Mathf.RoundToInt(buttonsSize.x), Mathf.RoundToInt(buttonsSize.y)), "Options"))
            {
                SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.OptionsMenu);
            }

            buttonsDelta += buttonsPaddingY;
            if (AudioController.ButtonSound(Tools.ScaledRect(buttonsPos.x, buttonsPos.y + buttonsDelta, Mathf.RoundToInt(buttonsSize.x), Mathf.RoundToInt(buttonsSize.y)), "Stats"))
            {
                SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.StatsMenu);
            }

            buttonsDelta += buttonsPaddingY;
            if (AudioController.ButtonSound(Tools.ScaledRect(buttonsPos.x, buttonsPos.y + buttonsDelta, Mathf.RoundToInt(buttonsSize.x), Mathf.RoundToInt(buttonsSize.y)), "Upgrades"))
            {
                SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.StoreMenu);
            }

            buttonsDelta += buttonsPaddingY;
            GUI.Button(Tools.ScaledRect(buttonsPos.x, buttonsPos.y + buttonsDelta, Mathf.RoundToInt(buttonsSize.x), Mathf.RoundToInt(buttonsSize.y)), "More Games");
        }
        else
        {
            GUIStyle displayLabel = new GUIStyle();
            displayLabel.alignment = TextAnchor.MiddleCenter;
            GUI.color = Color.green;
            displayLabel.normal.textColor = new Color(1, 1, 1);
            GUI.Label(Tools.ScaledRect(0, 0, 200, 50, true, true), "Loading...", displayLabel);
        }
    }
    void Start()
    {
        // Writes 0 only when the key is absent, so a value stored on an earlier run is kept.
        if (!PlayerPrefs.HasKey("removead"))
        {
            PlayerPrefs.SetInt("removead", 0);
        }

        // For upgraded players revmob stays null, which the null check below relies on to skip the
        // ad.
        if (!StatsController.Instance.IsGameUpgradedToProVersion)
        {
				revmob = RevMob.Start(revMobAppIds);
        }

        if (!isInitialized)
        {
            if (revmob != null)
                revmob.ShowFullscreen();

            isInitialized = true;
        }

        // Sign-in is attempted only on Android; AuthenticateUser repeats the same platform check.
        if (Application.platform == RuntimePlatform.Android)
        {
            AuthenticateUser();
        }
    }

    private void OnEnable()
    {

    }

    private void OnDisable()
    {

    }

    private void Update()
    {
        // Unity reports the Android back key as Escape, so back quits the app from this menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    private void AuthenticateUser()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Authenticate is asynchronous: the lambda runs later with the result, and scores are
            // requested only after a successful sign-in.
            Social.localUser.Authenticate(success =>
            {
                if (success)
                {
                    Debug.Log("Authentication successful");
                    string userInfo = "Username: " + Social.localUser.userName +
                        "\nUser ID: " + Social.localUser.id +
                        "\nIsUnderage: " + Social.localUser.underage;
                    Debug.Log(userInfo);
                    LoadLeaderboard();
                }
                else
                    Debug.Log("Authentication failed");
            });
        }
    }

    static void LoadLeaderboard()
    {
        // LoadScores is asynchronous too; its result is handed to ProcessLoadedScores when it
        // arrives.
        Social.LoadScores(LeaderboardID, scores => ProcessLoadedScores(scores));
    }

    static void ProcessLoadedScores(IScore[] scores)
    {
        Debug.Log("load scores");
    }

    void ShowLeaderboard()
    {
        Social.CreateLeaderboard().id = LeaderboardID;
        Social.ShowLeaderboardUI();
    }

    void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }
}
