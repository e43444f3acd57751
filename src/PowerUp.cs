/*
 * A power-up running on the person. It lasts the duration stored for its type, which each level bought in
 * the store lengthens, and removes itself at its end.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{
    public enum PowerUpType
    {
        None,
        GoldenStaff,
        WormHole,
        WineBooster,
        TigerClaw
    }

    private const string DurationPlayerPrefsPostfix = "Duration";
    private const float BaseDuration = 5;
    private const float DurationPerLevel = 2;

    public PowerUpType powerUpType;

    private float duration;
    private float elapsed;

    // 0 at pickup, 1 at its end
    public float Progress { get; private set; }

    public static void SetPowerUpDurationTimeForPowerUpType(PowerUpType type, int level)
    {
        PlayerPrefs.SetFloat(type + DurationPlayerPrefsPostfix, BaseDuration + level * DurationPerLevel);
    }

    public void Begin(PowerUpType type)
    {
        powerUpType = type;
        duration = PlayerPrefs.GetFloat(type + DurationPlayerPrefsPostfix, BaseDuration);
        elapsed = 0;
        Progress = 0;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        Progress = Mathf.Min(elapsed / duration, 1);

        if (elapsed >= duration)
            Destroy(this);
    }
}
