/*
 * Draws the run's user interface with Unity's immediate-mode GUI, covering the in-game HUD, the
 * pause overlay and the death screen, and shares scores to Twitter and Facebook. Awake publishes
 * the single static Instance, starts Facebook SDK initialisation, hands pause drawing to the
 * paused menu's MenuScreen and hides all three menu transforms. SetUiType activates one menu
 * transform and records CurrentType. OnGUI reads that value each frame to choose between the
 * in-game and death-screen drawers. Update refreshes the alcohol bar from the player's PowerUp or
 * alcohol level. Stats come from StatsController, and tapped buttons call into GameController.
 */
using Facebook;
using SimpleJSON;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;


public class UIController : MonoBehaviour {
    
    public GUISkin inGameSkin, menuSkin;
    
    public Texture2D cameraButton;
    public Rect cameraButtonRect;
    
    public Texture2D pauseButton;
    public Rect pauseButtonRect;
    
    public Texture2D goldenStaffIcon, wormholeIcon, wineBoosterIcon, tigerClawIcon, bottleIcon;
    public Rect powerUpIconRect;
    public Rect bottleIconRect;
    
    /// <summary>
    /// A bar built from two GUITextures, where the foreground grows from the left edge of the
    /// background.
    /// </summary>
    [System.Serializable]
    public class ProgressBar {
        public Vector3 position;
        public float width;
        public GUITexture background;
        public GUITexture foreground;
        
        private float progress;
        public float Progress {
            get { return progress; }
            // The value is not clamped. The foreground's centre sits at position.x - width/2 +
            // width*progress/2, so its left edge stays at position.x - width/2. Example: width 0.4
            // and progress 0.5 give scale 0.2 centred at position.x - 0.1. The foreground sits one
            // step further in z than position, which orders it against the background.
            set {
                progress = value;
                background.transform.localScale = new Vector3(width, background.transform.localScale.y, background.transform.localScale.z);
                foreground.transform.localPosition = new Vector3(position.x + (width * progress / 2.0f - width / 2.0f), position.y, position.z + 1);
                foreground.transform.localScale = new Vector3(width * progress, foreground.transform.localScale.y, foreground.transform.localScale.z);
            }
        }
        
        public void Show() {
            background.enabled = true;
            foreground.enabled = true;
        }
        
        public void Hide() {
            background.enabled = false;
            foreground.enabled = false;
        }
    }
    
    public ProgressBar alcoholBar;
    
    public Transform inGameMenu;
    public Transform pausedMenu;
    public Transform deathScreenMenu;

    public static UIController Instance;

    /// <summary>
    /// None has no menu transform, so switching to it just hides the current one.
    /// </summary>
    public enum UIType {
        InGame,
        Pause,
        DeathScreen,
        None = 10
    }
    
    /// <summary>
    /// Starts as InGame, the enum's zero value, so the first SetUiType call hides the in-game menu.
    /// </summary>
    public UIType CurrentType { get; private set; }
    
    /// <summary>
    /// Returns null for None and any other unmapped value.
    /// </summary>
    private Transform GetMenu(UIType type) {
        switch (type) {
            case UIType.InGame:
                return inGameMenu;
            case UIType.Pause:
                return pausedMenu;
            case UIType.DeathScreen:
                return deathScreenMenu;
        }
        
        return null;
    }
    
    /// <summary>
    /// A null menu is skipped, which makes None a valid target.
    /// </summary>
    private void SetMenuVisibility(UIType type, bool v) {
        var menu = GetMenu(type);
        if (menu != null)
            menu.gameObject.SetActiveRecursively(v);
    }
    
    private void HideMenu(UIType type) {
        SetMenuVisibility(type, false);
    }
    
    private void ShowMenu(UIType type) {
        SetMenuVisibility(type, true);
    }
    
    /// <summary>
    /// Hiding before showing matters when the new type equals the current one. The other order
    /// would leave that menu hidden.
    /// </summary>
    public void SetUiType(UIType type) {
        HideMenu(CurrentType);
        ShowMenu(type);
        
        CurrentType = type;
    }
    
    public Rect pauseMenuRightTextRect, pauseMenuLeftTextRect;
    public float pauseMenuTextPadding;
    
    public Rect deathScreenTextRect;
    public Font deathScreenTextFont;
    public Font Rightfont;
    
    public Rect deathScreenScoreRect;
    public Font deathScreenScoreFont;
    
    public Rect deathScreenRightTextRect;
    public Rect deathScreenLeftTextRect;
    public float deathScreenTextPadding;
    
    public float buttonsPaddingY;
    public Vector2 buttonsSize;
    public Vector2 pauseButtonsPos;
    
    public Rect deathScreenTwitterRect;
    public Rect deathScreenFacebookRect;
    public Texture2D deathScreenTwitterButton;   
    public Texture2D deathScreenFacebookButton;

    private bool isInit;
    private string lastResponse = string.Empty;
    public string PayProduct = string.Empty;
    private static bool isInitialized = false;
    
    /// <summary>
    /// The pause delegate is added on each Awake. Hiding all menus here means nothing is visible
    /// until SetUiType runs.
    /// </summary>
    private void Awake()
    {
        CallFBInit();
        Instance = this;
        
        pausedMenu.GetComponent<MenuScreen>().OnNonScrollViewGUI += DrawPauseMenu;
        
        HideMenu(UIType.InGame);
        HideMenu(UIType.Pause);
        HideMenu(UIType.DeathScreen);
    }
    
    private void Start()
    {
        alcoholBar.Progress = 0;
    }

    private void OnEnable()
    {

    }

    private void OnDisable()
    {

    }
    
    private void Update() {
        UpdateAlcoholBar();
    }
    
    /// <summary>
    /// Outside survival mode, the bar shows the remaining share of the active power-up, 1 -
    /// Progress, and is hidden with no power-up. In survival it shows Alcohol out of 100, so 45
    /// gives 0.45, and this branch leaves visibility unchanged.
    /// </summary>
    private void UpdateAlcoholBar() {
        if (!GameController.IsSurvival) {
            PowerUp powerUp = PersonController.Instance.GetComponent<PowerUp>();
            if (powerUp != null) {
                alcoholBar.Show();
                alcoholBar.Progress = 1.0f - powerUp.Progress; 
            }
            else
                alcoholBar.Hide();   
        }
        else
            alcoholBar.Progress = PersonController.Instance.Alcohol / 100.0f;
    }
    
    /// <summary>
    /// Pause and None draw nothing here, because the pause overlay is drawn through the MenuScreen
    /// callback set up in Awake.
    /// </summary>
    private void OnGUI() {      
        switch (CurrentType) {
            case UIType.InGame:
                DrawInGameMenu();
                break;
            case UIType.DeathScreen:
                DrawDeathScreenMenu();
                break;
        }
    }
    
    /// <summary>
    /// The two buttons start 15 units below pauseButtonsPos and are stacked buttonsPaddingY apart.
    /// Play again resets with 1 and Main Menu resets with 0.
    /// </summary>
    private void DrawDeathScreenMenu() {
        
        GUI.skin = menuSkin;
        
        float y = 15;
        
        GUI.backgroundColor = Color.white;
        if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + y, buttonsSize.x, buttonsSize.y, true), "Play again")) {
            GameController.Instance.Reset(1);
        }
        
        y += buttonsPaddingY;
        GUI.backgroundColor = Color.white;
        if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + y, buttonsSize.x, buttonsSize.y, true), "Main Menu")) {
            GameController.Instance.Reset(0);
        }
        
        var titleStyle = new GUIStyle();
        titleStyle.font = deathScreenTextFont;
        titleStyle.alignment = TextAnchor.MiddleCenter;
        titleStyle.normal.textColor = Color.green;      
        GUI.Label(Tools.ScaleRect(deathScreenTextRect, true, false), "You can do much better!", titleStyle);
        
        var scoreStyle = new GUIStyle();
        scoreStyle.font = deathScreenScoreFont;
        scoreStyle.alignment = TextAnchor.MiddleCenter;
        scoreStyle.normal.textColor = Color.green;      
        GUI.Label(Tools.ScaleRect(deathScreenScoreRect, true, false), string.Format("{0:N0}", StatsController.Instance.Score), scoreStyle);
        
        var leftStyle = new GUIStyle();
        leftStyle.font = menuSkin.font;
        leftStyle.alignment = TextAnchor.MiddleRight;
        leftStyle.normal.textColor = Color.white;
        
        var rightStyle = new GUIStyle();
        rightStyle.font = Rightfont;
        rightStyle.alignment = TextAnchor.MiddleLeft;
        rightStyle.normal.textColor = new Color(0, 1, 1);
        
        
            
        // The stat rows restart at offset 0 and step down by deathScreenTextPadding: distance,
        // gems from BottlesCount, and multiplier.
        y = 0;
        GUI.Label(Tools.ScaledRect(deathScreenLeftTextRect.x, deathScreenLeftTextRect.y + y, deathScreenLeftTextRect.width, deathScreenLeftTextRect.height, true), 
                  "Distance:", leftStyle);
        GUI.Label(Tools.ScaledRect(deathScreenRightTextRect.x, deathScreenRightTextRect.y + y, deathScreenRightTextRect.width, deathScreenRightTextRect.height, true),
                  string.Format("{0} m", StatsController.Instance.Distance), rightStyle);
        
        y += deathScreenTextPadding;
        GUI.Label(Tools.ScaledRect(deathScreenLeftTextRect.x, deathScreenLeftTextRect.y + y, deathScreenLeftTextRect.width, deathScreenLeftTextRect.height, true), 
                  "Gems:", leftStyle);
        GUI.Label(Tools.ScaledRect(deathScreenRightTextRect.x, deathScreenRightTextRect.y + y, deathScreenRightTextRect.width, deathScreenRightTextRect.height, true), 
                  string.Format("{0}", StatsController.Instance.BottlesCount),  rightStyle);
        
        y += deathScreenTextPadding;
        GUI.Label(Tools.ScaledRect(deathScreenLeftTextRect.x, deathScreenLeftTextRect.y + y, deathScreenLeftTextRect.width, deathScreenLeftTextRect.height, true), 
                  "Multiplier:", leftStyle);
        GUI.Label(Tools.ScaledRect(deathScreenRightTextRect.x, deathScreenRightTextRect.y + y, deathScreenRightTextRect.width, deathScreenRightTextRect.height, true),
                  string.Format("{0} x", StatsController.Instance.Multiplier), rightStyle);
        
        // The social buttons use the in-game skin, so the skin is swapped only after the menu-skin
        // elements are drawn.
        GUI.skin = inGameSkin;
        DrawSocialButtons();
    }
    
    /// <summary>
    /// The Twitter button does nothing when the plugin reports it is unavailable. On Facebook, a
    /// logged-out tap only starts login, so a later tap is needed to post the screenshot.
    /// </summary>
    void DrawSocialButtons() {

        if (AudioController.ButtonSound(Tools.ScaleRect(deathScreenTwitterRect), deathScreenTwitterButton)) {
            if (TwitterPlugin.isAvailable) {
              TwitterPlugin.ComposeTweet("I just made " + StatsController.Instance.Score + " in gangnam fly!Download Today");
            }
        }
        
        if (AudioController.ButtonSound(Tools.ScaleRect(deathScreenFacebookRect), deathScreenFacebookButton)) {
            
            if (FB.IsLoggedIn) {
                StartCoroutine(TakeScreenshot());
            }
            else
            { 
                CallFBLogin(); //User needs to login 
            }     
        }
    }

    
    /// <summary>
    /// MenuScreen calls this with handleTap telling whether taps should act. The buttons are always
    /// drawn, but they only resume the game or open the confirmation dialogs when handleTap is
    /// true.
    /// </summary>
    private void DrawPauseMenu(bool handleTap) {
        
        GUI.skin = menuSkin;
        
        var buttonStyle = new GUIStyle(GUI.skin.button);
        // The pressed-text colour is dark red only while taps are handled.
        buttonStyle.active.textColor = (handleTap ? new Color(0.2f, 0, 0) : Color.white);
        
        float y = 0;
        if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + y, buttonsSize.x, buttonsSize.y, true), "Resume", buttonStyle)) {
            if (handleTap)
                GameController.Resume();
        }
        
        y += buttonsPaddingY;
        if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + y, buttonsSize.x, buttonsSize.y, true), "New Game", 
                                        buttonStyle)) {
            // The reset runs only if the player confirms with Yes, and it passes 1 just as the
            // death screen's Play again does.
            if (handleTap)
                pausedMenu.GetComponent<MenuScreen>().ShowDialog("Wise Decision?", "Are you sure you want to start a new game?\nYour progress would be lost.", 
                                                                    MenuScreen.DialogInfo.DialogButtonsType.YesNo, delegate() { GameController.Instance.Reset(1); }, null, null);
        }
        
        y += buttonsPaddingY;
        if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + y, buttonsSize.x, buttonsSize.y, true), "Main Menu", 
                                        buttonStyle )) {
            // On confirmation this resets with 0, matching the death screen's Main Menu button.
            if (handleTap)
                pausedMenu.GetComponent<MenuScreen>().ShowDialog("Wise Decision?", "Are you sure you want to return to menu?\nYour progress would be lost.", 
                                                                    MenuScreen.DialogInfo.DialogButtonsType.YesNo, delegate() { GameController.Instance.Reset(0); }, null, null);
        }

        
        var leftStyle = new GUIStyle()
        {
            font = menuSkin.font,
            alignment = TextAnchor.MiddleRight,
            normal = { textColor = new Color(1, 1, 1) }
        };
        
        // The score font is looked up by resource name during each draw.
        var rightStyle = new GUIStyle()
        {
            font = Resources.Load("Mido-score") as Font,
            alignment = TextAnchor.MiddleLeft,
            normal = { textColor = new Color(0, 1, 1) }
        };
        
        // Rows restart at offset 0 and step by pauseMenuTextPadding: score, distance, gems and
        // multiplier.
        y = 0;
        GUI.Label(Tools.ScaledRect(pauseMenuLeftTextRect.x, pauseMenuLeftTextRect.y + y, pauseMenuLeftTextRect.width, pauseMenuLeftTextRect.height, true), 
                  "Score:", leftStyle);
        GUI.Label(Tools.ScaledRect(pauseMenuRightTextRect.x, pauseMenuRightTextRect.y + y, pauseMenuRightTextRect.width, pauseMenuRightTextRect.height, true),
                  string.Format("{0:N0}", StatsController.Instance.Score),  rightStyle);
        
        y += pauseMenuTextPadding;
        GUI.Label(Tools.ScaledRect(pauseMenuLeftTextRect.x, pauseMenuLeftTextRect.y + y, pauseMenuLeftTextRect.width, pauseMenuLeftTextRect.height, true), 
                  "Distance:", leftStyle);
        GUI.Label(Tools.ScaledRect(pauseMenuRightTextRect.x, pauseMenuRightTextRect.y + y, pauseMenuRightTextRect.width, pauseMenuRightTextRect.height, true),
                  string.Format("{0} m", StatsController.Instance.Distance), rightStyle);
        
        y += pauseMenuTextPadding;
        GUI.Label(Tools.ScaledRect(pauseMenuLeftTextRect.x, pauseMenuLeftTextRect.y + y, pauseMenuLeftTextRect.width, pauseMenuLeftTextRect.height, true), 
                  "Gems:", leftStyle);
        GUI.Label(Tools.ScaledRect(pauseMenuRightTextRect.x, pauseMenuRightTextRect.y + y, pauseMenuRightTextRect.width, pauseMenuRightTextRect.height, true), 
                  string.Format("{0}", StatsController.Instance.BottlesCount), rightStyle);
        
        y += pauseMenuTextPadding;
        GUI.Label(Tools.ScaledRect(pauseMenuLeftTextRect.x, pauseMenuLeftTextRect.y + y, pauseMenuLeftTextRect.width, pauseMenuLeftTextRect.height, true), 
                  "Multiplier:", leftStyle);
        GUI.Label(Tools.ScaledRect(pauseMenuRightTextRect.x, pauseMenuRightTextRect.y + y, pauseMenuRightTextRect.width, pauseMenuRightTextRect.height, true),
                  string.Format("{0} x", StatsController.Instance.Multiplier), rightStyle);
    }

    private void DrawInGameMenu() {
        GUI.skin = inGameSkin;
       
        
        // Toggles between the two views. Any view other than FollowBehind switches to
        // FollowBehind.
        if (AudioController.ButtonSound(Tools.ScaleRect(cameraButtonRect, true), cameraButton)) {
            PersonController.PersonView = (PersonController.PersonView == PersonController.ViewType.FollowBehind) ? 
                PersonController.ViewType.LookForward :
                PersonController.ViewType.FollowBehind;
        }
        
        // Only the y axis of this rect is scaled.
        if (AudioController.ButtonSound(Tools.ScaleRect(pauseButtonRect, new Tools.BoolVector2 { y = true }), pauseButton)) {
            GameController.Pause();
        }
        
        // The power-up icons go through ButtonSound, but their result is ignored, so they only
        // display. Survival mode shows the bottle icon instead, and power-up kinds without a case
        // draw nothing.
        if (!GameController.IsSurvival) {
            PowerUp powerUp = PersonController.Instance.GetComponent<PowerUp>();
            if (powerUp != null) {
                switch (powerUp.powerUpType) {
                    case PowerUp.PowerUpType.GoldenStaff:
                        AudioController.ButtonSound(Tools.ScaledRect(powerUpIconRect.x, powerUpIconRect.y, powerUpIconRect.width, powerUpIconRect.height), goldenStaffIcon);
                        break;
                       
                    case PowerUp.PowerUpType.WormHole:
                        AudioController.ButtonSound(Tools.ScaledRect(powerUpIconRect.x, powerUpIconRect.y, powerUpIconRect.width, powerUpIconRect.height), wormholeIcon);
                        break;
                    
                    case PowerUp.PowerUpType.WineBooster:
                        AudioController.ButtonSound(Tools.ScaledRect(powerUpIconRect.x, powerUpIconRect.y, powerUpIconRect.width, powerUpIconRect.height), wineBoosterIcon);
                        break;
                        
                    case PowerUp.PowerUpType.TigerClaw:
                        AudioController.ButtonSound(Tools.ScaledRect(powerUpIconRect.x, powerUpIconRect.y, powerUpIconRect.width, powerUpIconRect.height), tigerClawIcon);
                        break;
                }
            }
        }
        else
            AudioController.ButtonSound(Tools.ScaledRect(bottleIconRect.x, bottleIconRect.y, bottleIconRect.width, bottleIconRect.height), bottleIcon);
    }
    
     void FacebookShareOnClicked() {
    }

  
    void TwitterShareOnClicked() {
    }
	
    static void OnFacebookLogin() {
		FacebookShowPostMessageDialog();
	}
	
	public static void FacebookShowPostMessageDialog() {
	}

	/// <summary>
	/// Shows its confirmation through the death screen's MenuScreen, with a single Ok button and no
	/// callbacks.
	/// </summary>
	void OnFacebookMessageSent() {
		deathScreenMenu.GetComponent<MenuScreen>().ShowDialog("Sent successfully", "Your message was sent successfully.", MenuScreen.DialogInfo.DialogButtonsType.Ok,
		                                                      null, null, null);
	}


	
	static void OnTwitterLogin() {
		TwitterComposeTweet();
	}
	
	public static void TwitterComposeTweet() {
	}
  

  /// <summary>
  /// Runs from Awake, before Instance is assigned. OnInitComplete sets isInit and OnHideUnity only
  /// logs.
  /// </summary>
  void CallFBInit()
  {
    FB.Init(OnInitComplete, OnHideUnity);
  }

    private void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);

        isInit = true;
    }

    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }
  /// <summary>
  /// Asks for posting permission along with the email address, since TakeScreenshot posts to the
  /// player's photos.
  /// </summary>
  void CallFBLogin()
  {
     FB.Login("email,publish_actions", LoginCallback);
  }

    /// <summary>
    /// Stores an error text, or a success note if the player is now logged in. A login that ends
    /// without an error and without logging in leaves lastResponse unchanged.
    /// </summary>
    void LoginCallback(FBResult result)
    {

        if (result.Error != null)
        {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (FB.IsLoggedIn)
        {
            lastResponse = "Login was successful!";
            
        }
    }

    void CallFBLogout()
    {
      FB.Logout();
    }
    /// <summary>
    /// Waiting for the end of the frame means ReadPixels captures the fully rendered screen, GUI
    /// included.
    /// </summary>
    IEnumerator TakeScreenshot()
    {
        yield return new WaitForEndOfFrame();

        var width = Screen.width;
        var height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        // Apply uploads the pixels so the texture is complete before PNG encoding. The temporary
        // texture is destroyed right after encoding, since only the bytes are needed.
        tex.Apply();
        byte[] screenshot = tex.EncodeToPNG();
        Destroy(tex);


        // Builds a multipart form that carries the PNG under the image field, plus a text field
        // that includes the score, and posts it to the player's photos through the Graph API.
        var wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", screenshot, "InteractiveConsole.png");
        wwwForm.AddField("I just made Score in Gangnam Fly ", "herp derp.  I did a thing!  Did I do this right?" + StatsController.Instance.Score);

        FB.API("me/photos", Facebook.HttpMethod.POST, Callback, wwwForm);
    }

    /// <summary>
    /// Parses the response text as JSON only to log it, then shows the sent dialog on the death
    /// screen.
    /// </summary>
    void Callback(FBResult result)
    {
        var dict = JSON.Parse(result.Text);
        Debug.Log("Reassembled: " + dict);
        OnFacebookMessageSent();
    }
	void TwitterReponse(string str) {
	}
}
