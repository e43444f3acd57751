/*
 * Shows the game modes as a horizontal strip of textures that the player swipes through, and
 * tapping the current one starts the game. Swipes start a short motion whose x value Update copies
 * into startPosition each frame. The motion's end handler then commits the new index, and the
 * moving flag blocks further moves until that happens.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocationMenuController : MonoBehaviour
{
    public List<Texture2D> locationsTextures;
    public Vector2 locationsSize;
    public Rect locationsPadding;
    public Vector2 startPosition;
    public Texture2D lockTexture;
    public Rect lockedRect;
    public GUISkin menuSkin;
    public Rect buttonBackRect;
    public Texture2D buttonBackground;
    public Font buttonNameFont;
    public GUISkin noBordersSkin;

    #region Moving

    private int currentLocation;
    private bool moving;
    private MotionsCollection movingMotion;
    private const float LocationsListMovingTime = 0.2f;
    private Vector2 originalStartPosition;

    #endregion
    
    // Use this for initialization
    private void Start()
    {
        currentLocation = 0;
        moving = false;

        originalStartPosition = startPosition;

        this.GetComponent<MenuScreen>().OnNonScrollViewGUI += DisplayLocations;
    }
    
    /// <summary>
    /// Only mode 1 can be locked, until the SurvivalModeIsBought preference holds a nonzero value;
    /// every other index is always unlocked.
    /// </summary>
    private static bool GetLocked(int index)
    {
        switch (index)
        {
            case 1:
                return PlayerPrefs.GetInt("SurvivalModeIsBought", 0) == 0;
        }

        return false;
    }

    /// <summary>
    /// Saves the chosen mode for the game scene, resets this menu to the main menu, then loads the
    /// loop level asynchronously; unknown indexes return before any of this.
    /// </summary>
    private static void RunLocation(int index)
    {
        switch (index)
        {
            case 0:
                PlayerPrefs.SetInt("GameMode", (int)GameController.GameMode.Classic);
                break;

            case 1:
                PlayerPrefs.SetInt("GameMode", (int)GameController.GameMode.Survival);
                break;
            default:
                return;
        }

        SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.MainMenu);

        Application.LoadLevelAsync((int)GameController.LevelNumber.LoopLevel);
    }

    // Update is called once per frame
    private void Update () 
    {
        if (InputController.Instance.IsInput(InputController.InputType.SwipeLeft))
            Next();
        if (InputController.Instance.IsInput(InputController.InputType.SwipeRight))
            Previous();

        if (moving)
            startPosition = new Vector2(movingMotion[0].AbstractVector.x, startPosition.y);
    }

    private void DisplayLocations(bool handleTap)
    {
        GUI.skin = noBordersSkin;

        for (int i = 0; i != locationsTextures.Count; i++)
        {
            // Cards are spaced by their size plus both paddings. With a size of 400, padding.x of
            // 20 and padding.width of 30, card 0 sits at startPosition.x + 20 and card 1 at + 470,
            // a step of 450.
            Rect rect = Tools.ScaledRect(
                startPosition.x + (i + 1) * locationsPadding.x + i * locationsPadding.width + i * locationsSize.x,
                startPosition.y + (i + 1) * locationsPadding.y,
                locationsSize.x,
                locationsSize.y, false, false, true);

            GUI.BeginGroup(rect);
            if (GUI.Button(new Rect(0, 0, rect.width, rect.height), locationsTextures[i]))
            {
                // Only the card at the current index reacts, and only when taps are handled and
                // input has not already consumed the touch; the sound plays even when the card is
                // locked.
                if (i == currentLocation && handleTap && !InputController.Instance.IsTouchHandled)
                {
                    AudioController.PlayButtonSound();

                    if (!GetLocked(i))
                        RunLocation(i);
                }
            }

            if (GetLocked(i))
                GUI.Button(Tools.ScaleRect(lockedRect), lockTexture);

            GUI.EndGroup();
        }
    }

    private void OnGUI()
    {
        GUI.skin = menuSkin;

        if (AudioController.ButtonSound(Tools.ScaleRect(buttonBackRect, true, false), "Back"))
        {
            SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.MainMenu);
        }
    }

    private void Move(bool next)
    {
        if (moving)
            return;

        // The target is measured from originalStartPosition, so it never drifts. With a step of 450,
        // moving from card 0 to card 1 gives originalStartPosition.x - 450, and moving back gives
        // originalStartPosition.x.
        float destX = originalStartPosition.x + (locationsSize.x + locationsPadding.x + locationsPadding.width) * (currentLocation + (next ? 1 : -1)) * -1;

        movingMotion = new MotionsCollection();

        movingMotion.AddMotion(Motion.AddMotion(this.gameObject, Motion.MotionType.Abstract, Motion.BehaviourType.FromTo, Motion.FunctionType.SquareRoot, LocationsListMovingTime, 0, new Vector3(startPosition.x, 0, 0), new Vector3(destX, 0, 0), false, true));
        moving = true;

        // The index and final position are committed only when the motion ends, so a swipe during
        // the slide is ignored and the strip snaps exactly to destX.
        movingMotion.OnMotionsEnd += delegate
        {
            moving = false;
            currentLocation += next ? 1 : -1;
            startPosition = new Vector2(destX, startPosition.y);
        };
    }

    private void Next()
    {
        if(currentLocation == locationsTextures.Count - 1)
            return;

        Move(true);
    }

    private void Previous()
    {
        if (currentLocation == 0)
            return;

        Move(false);
    }
}
