/*
 * Plays the button sound for the buttons drawn through it and keeps the sound and music volumes in
 * PlayerPrefs; saving the volumes also applies the music volume to the scene's music.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    /// <summary>
    /// These PlayerPrefs keys hold the two volumes between sessions.
    /// </summary>
    private const string SoundVolumeKey = "SoundVolume";
    private const string MusicVolumeKey = "MusicVolume";

    public AudioSource music;
    public AudioSource sounds;
    public AudioClip buttonSound;

    /// <summary>
    /// Both volumes start at 1 until LoadVolumes reads saved values.
    /// </summary>
    public static float SoundVolume = 1;
    public static float MusicVolume = 1;

    /// <summary>
    /// The most recent Awake sets this instance; the static members play through it.
    /// </summary>
    private static AudioController Instance;

    private void Awake()
    {
        Instance = this;
        LoadVolumes();
        music.volume = MusicVolume;
    }

    public static bool ButtonSound(Rect rect, string text)
    {
        return ButtonSound(rect, text, GUI.skin.button);
    }

    public static bool ButtonSound(Rect rect, string text, GUIStyle style)
    {
        return PlayIfClicked(GUI.Button(rect, text, style));
    }

    public static bool ButtonSound(Rect rect, Texture2D texture)
    {
        return PlayIfClicked(GUI.Button(rect, texture));
    }

    private static bool PlayIfClicked(bool clicked)
    {
        if (clicked)
            PlayButtonSound();

        return clicked;
    }

    public static void PlayButtonSound()
    {
        // Without an AudioController in the scene, the click sound is silently skipped.
        if (Instance)
            Instance.sounds.PlayOneShot(Instance.buttonSound, SoundVolume);
    }

    public static void LoadVolumes()
    {
        // A volume that was never saved reads as 1.
        SoundVolume = PlayerPrefs.GetFloat(SoundVolumeKey, 1);
        MusicVolume = PlayerPrefs.GetFloat(MusicVolumeKey, 1);
    }

    /// <summary>
    /// Only the music source is updated here; the sound volume is read again at each PlayOneShot.
    /// </summary>
    public static void SaveVolumes()
    {
        PlayerPrefs.SetFloat(SoundVolumeKey, SoundVolume);
        PlayerPrefs.SetFloat(MusicVolumeKey, MusicVolume);

        if (Instance)
            Instance.music.volume = MusicVolume;
    }
}
