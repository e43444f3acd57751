/*
 * Runs the game level: the mode chosen in mode select, the HUD at the start, pausing, the end of the run
 * and the loading of levels.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public enum GameMode
    {
        Classic,
        Survival
    }

    public enum LevelNumber
    {
        Menu,
        LoopLevel
    }

    public static GameController Instance;

    /// <summary>
    /// The mode is read from PlayerPrefs "GameMode" on each Awake; any stored value other than
    /// Survival's 1, including none, means Classic.
    /// </summary>
    public static bool IsSurvival { get; private set; }

    /// <summary>
    /// This needs PersonController.Instance to be set, so it works only in the run level.
    /// </summary>
    public static Camera ActiveCamera
    {
        get
        {
            return PersonController.PersonView == PersonController.ViewType.LookForward
                ? PersonController.Instance.lookForwardCamera
                : PersonController.Instance.followBehindCamera;
        }
    }

    private void Awake()
    {
        Instance = this;
        IsSurvival = PlayerPrefs.GetInt("GameMode", (int)GameMode.Classic) == (int)GameMode.Survival;
    }

    private void Start()
    {
        UIController.Instance.SetUiType(UIController.UIType.InGame);
    }

    public static void Pause()
    {
        // A time scale of 0 stalls every Time.deltaTime-driven motion, such as ConstantMotion,
        // until Resume or Reset.
        Time.timeScale = 0;
        UIController.Instance.SetUiType(UIController.UIType.Pause);
    }

    public static void Resume()
    {
        Time.timeScale = 1;
        UIController.Instance.SetUiType(UIController.UIType.InGame);
    }

    public void GameOver()
    {
        Time.timeScale = 0;
        StatsController.Instance.RecordRun();
        UIController.Instance.SetUiType(UIController.UIType.DeathScreen);
    }

    /// <summary>
    /// Time.timeScale carries over a level load, so restoring 1 first keeps a level loaded from the
    /// pause or death screen from starting frozen.
    /// </summary>
    public void Reset(int level)
    {
        Time.timeScale = 1;
        Application.LoadLevel(level);
    }
}
