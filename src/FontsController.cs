/*
 * Chooses one of three font folders from the screen height, stores its name in the static
 * ResourcesFolder, and then loads fonts from Resources under that folder into the in-game UI and
 * the menu scene when their singletons exist. Everything happens once in Start, so ResourcesFolder
 * stays null until this component has started, and any reader must run after it. Each load uses a
 * path of the form folder/fontName, and the result is null when that asset is missing from the
 * chosen folder.
 */
using UnityEngine;


public class FontsController : MonoBehaviour 
{
    public enum FontsSize
    {
        iPad,
        iPhone3gs,
        iPhone4
    }

    private FontsSize size;

    public GUISkin menuSkin;
    public GUISkin inGameMenuSkin;
    public GUISkin optionsMenuSkin;

    public Font rightFont;

	// Use this for initialization
	private void Start () 
    {
        // Thresholds are inclusive: a height of 480 or 520 gives iPhone3gs, 640 or 1136 gives
        // iPhone4, and anything above 1200, such as 1536 or 2048, gives iPad.
        if (Screen.height <= 520)
        {
            size = FontsSize.iPhone3gs;
        }
        else if (Screen.height <= 1200)
        {
            size = FontsSize.iPhone4;
        }
        else
            size = FontsSize.iPad;

        // For example, a height of 640 yields "iPhone_4", so the score font below loads from
        // "iPhone_4/Mido-score-big".
        ResourcesFolder = GetFontsFolderName(size);

        // The block is skipped when no UIController instance exists. Inside it, FindChild must
        // find DeathScreen, Pause and InGame with its ScoreText and MultiplierText children, or
        // the chained GetComponent call fails.
        if (UIController.Instance)
        {
            UIController.Instance.deathScreenScoreFont = Resources.Load(string.Format("{0}/{1}", ResourcesFolder, "Mido-score-big")) as Font;
            UIController.Instance.deathScreenTextFont = Resources.Load(string.Format("{0}/{1}", ResourcesFolder, "BADABB__")) as Font;
            UIController.Instance.transform.FindChild("DeathScreen").GetComponent<MenuScreen>().header.font = Resources.Load(string.Format("{0}/{1}", ResourcesFolder, "Cartoonic_Massive_Regular")) as Font;
            UIController.Instance.transform.FindChild("Pause").GetComponent<MenuScreen>().header.font = Resources.Load(string.Format("{0}/{1}", ResourcesFolder, "Cartoonic_Massive_Regular")) as Font;

            Tools.SetFont(UIController.Instance.transform.FindChild("InGame").FindChild("ScoreText").GetComponent<GUIText>(), Resources.Load(string.Format("{0}/{1}", ResourcesFolder, "Mido-score")) as Font);
            Tools.SetFont(UIController.Instance.transform.FindChild("InGame").FindChild("MultiplierText").GetComponent<GUIText>(), Resources.Load(string.Format("{0}/{1}", ResourcesFolder, "Mido-multiplier")) as Font);
        }

        // The same pattern applies to the menu scene. The store and bottles menus must carry
        // StoreMenuController and BottlesMenuController components, because their fonts are set
        // through GetComponent with no null check.
        if (SelectModeSceneController.Instance)
        {
            SelectModeSceneController.Instance.mainMenu.header.font = Resources.Load(string.Format("{0}/{1}", ResourcesFolder, "Cartoonic_Massive_Regular")) as Font;
            SelectModeSceneController.Instance.locationMenu.header.font = Resources.Load(string.Format("{0}/{1}", ResourcesFolder, "Cartoonic_Massive_Regular")) as Font;
            SelectModeSceneController.Instance.optionsMenu.header.font = Resources.Load(string.Format("{0}/{1}", ResourcesFolder, "Cartoonic_Massive_Regular")) as Font;
            SelectModeSceneController.Instance.statsMenu.header.font = Resources.Load(string.Format("{0}/{1}", ResourcesFolder, "Cartoonic_Massive_Regular")) as Font;
            SelectModeSceneController.Instance.storeMenu.header.font = Resources.Load(string.Format("{0}/{1}", ResourcesFolder, "Cartoonic_Massive_Regular")) as Font;
            SelectModeSceneController.Instance.bottlesMenu.header.font = Resources.Load(string.Format("{0}/{1}", ResourcesFolder, "Cartoonic_Massive_Regular")) as Font;

            SelectModeSceneController.Instance.storeMenu.GetComponent<StoreMenuController>().bottlesFont = Resources.Load(string.Format("{0}/{1}", ResourcesFolder, "Mido-score-big")) as Font;
            SelectModeSceneController.Instance.storeMenu.GetComponent<StoreMenuController>().buttonNameFont = Resources.Load(string.Format("{0}/{1}", ResourcesFolder, "BADABB__")) as Font;
            SelectModeSceneController.Instance.storeMenu.GetComponent<StoreMenuController>().descriptionFont = Resources.Load(string.Format("{0}/{1}", ResourcesFolder, "arial-price")) as Font;

            SelectModeSceneController.Instance.bottlesMenu.GetComponent<BottlesMenuController>().buttonNameFont = Resources.Load(string.Format("{0}/{1}", ResourcesFolder, "letter sseungi-store")) as Font;
            SelectModeSceneController.Instance.bottlesMenu.GetComponent<BottlesMenuController>().buttonsInfo.priceFont = Resources.Load(string.Format("{0}/{1}", ResourcesFolder, "arial-price")) as Font;
        }
    }

    // Create the string name of the fonts folder with resources (and there are different fonts on different screen resolutions)
    private string GetFontsFolderName(FontsSize size)
    {
        // Maps each enum value to the folder name used in Resources paths; the default branch
        // returning null is reached only for a value outside the three declared members.
        switch (size)
        {
            case FontsSize.iPad:
                return "iPad";

            case FontsSize.iPhone3gs:
                return "iPhone_3gs";

            case FontsSize.iPhone4:
                return "iPhone_4";

            default:
                return null;
        }
    }

    // Update is called once per frame
	private void Update () 
    {
	    
	}

    // returns the name fraction for the Resources folder
    public static string ResourcesFolder{ get; private set; }
}
