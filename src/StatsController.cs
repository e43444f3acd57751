/*
 * Holds the current run's figures and, in PlayerPrefs, the figures of all runs and the gems to spend.
 * In a run, the HUD's score and multiplier texts show the run's figures.
 */
using UnityEngine;

/// <summary>
/// Run figures are set from outside during a run, while the lifetime figures read and write
/// PlayerPrefs on every access, and absent keys read as 0. RecordRun folds the current run into the
/// totals and bests, and LateUpdate copies Score and Multiplier to the HUD texts after every
/// script's Update. Instance is set in Awake, so other scripts must not reach it earlier.
/// </summary>
public class StatsController : MonoBehaviour
{
    private const string TotalBottlesKey = "TotalBottles";

    public static StatsController Instance;

    public int Distance { get; set; }
    public int BottlesCount { get; set; }
    public int Multiplier { get; private set; }

    public int Score
    {
        // Multiplier is set only to 1, in Awake, so the score equals Distance: a Distance of 250
        // scores 250.
        get { return Distance * Multiplier; }
    }

    public int HighestScore
    {
        get { return PlayerPrefs.GetInt("HighestScore"); }
        private set { PlayerPrefs.SetInt("HighestScore", value); }
    }

    public int LongestFly
    {
        get { return PlayerPrefs.GetInt("LongestFly"); }
        private set { PlayerPrefs.SetInt("LongestFly", value); }
    }

    public int MaxBottles
    {
        get { return PlayerPrefs.GetInt("MaxBottles"); }
        private set { PlayerPrefs.SetInt("MaxBottles", value); }
    }

    public int TotalGames
    {
        get { return PlayerPrefs.GetInt("TotalGames"); }
        private set { PlayerPrefs.SetInt("TotalGames", value); }
    }

    public int TotalDistance
    {
        get { return PlayerPrefs.GetInt("TotalDistance"); }
        private set { PlayerPrefs.SetInt("TotalDistance", value); }
    }

    public int TotalBottles
    {
        get { return PlayerPrefs.GetInt(TotalBottlesKey); }
        private set { PlayerPrefs.SetInt(TotalBottlesKey, value); }
    }

    public bool IsGameUpgradedToProVersion
    {
        get { return PlayerPrefs.GetInt("removead") != 0; }
    }

    private void Awake()
    {
        Instance = this;
        Multiplier = 1;
    }

    private void LateUpdate()
    {
        if (!UIController.Instance)
            return;

        Transform inGame = UIController.Instance.transform.FindChild("InGame");
        // N0 groups thousands with the current culture's separator, so 12345 shows as 12,345.
        inGame.FindChild("ScoreText").GetComponent<GUIText>().text = string.Format("{0:N0}", Score);
        inGame.FindChild("MultiplierText").GetComponent<GUIText>().text = string.Format("{0} x", Multiplier);
    }

    public void BuyBottleOnStore(int bottlesCount)
    {
        TotalBottles += bottlesCount;
    }

    /// <summary>
    /// Static and working straight on PlayerPrefs, so no instance is needed; with 30 held and 50
    /// asked it returns false and leaves 30.
    /// </summary>
    public static bool TakeBottleLikeGameCoins(int bottlesCount)
    {
        int totalBottles = PlayerPrefs.GetInt(TotalBottlesKey);
        if (totalBottles < bottlesCount)
            return false;

        PlayerPrefs.SetInt(TotalBottlesKey, totalBottles - bottlesCount);
        return true;
    }

    public void RecordRun()
    {
        // Each += reads and then writes PlayerPrefs, so a second call for the same run counts it
        // twice; the run's bottles join the spendable total.
        TotalGames++;
        TotalDistance += Distance;
        TotalBottles += BottlesCount;

        if (Score > HighestScore)
            HighestScore = Score;
        if (Distance > LongestFly)
            LongestFly = Distance;
        if (BottlesCount > MaxBottles)
            MaxBottles = BottlesCount;
    }
}
