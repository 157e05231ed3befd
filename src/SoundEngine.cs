/*
 * Plays sound effects through a static instance, with an on/off setting saved in PlayerPrefs under
 * "Sound" and, when a toggle is assigned, kept in step with that UI toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundEngine : MonoBehaviour {
    public static SoundEngine Instance;
    /// <summary>
    /// Each enum value is used directly as an index into audios, so the clips must be in this
    /// order, with at least seven of them.
    /// </summary>
    public enum Sound {ElementPlaced, ElementPlacedWrong, LevelFinish, 
        MenuButton, NotEnoughCoins, ModeCompleted, ElementTaken};
    public AudioClip[] audios;
    public bool soundOn;
    public Toggle soundToggle;

    private void Awake()
    {
        Instance = this;
        // Defaults to on (1) when the key has never been saved.
        soundOn = PlayerPrefs.GetInt("Sound", 1) == 1;
        if (soundToggle)
        {
            soundToggle.isOn = soundOn;
            soundToggle.onValueChanged.AddListener( b => SwitchSound(b));
        }
    }

    public void SwitchSound(bool b)
    {
        soundOn = b;
        PlayerPrefs.SetInt("Sound", b ? 1 : 0);
    }

    public static void PlaySound(Sound sound, float vol)
    {
        if(Instance.soundOn)
            Instance.GetComponent<AudioSource>().PlayOneShot(Instance.audios[(int)sound], vol);
    }

    public static void PlaySound(Sound sound)
    {
        if (Instance.soundOn)
            Instance.GetComponent<AudioSource>().PlayOneShot(Instance.audios[(int)sound], 1f);
    }

    /// <summary>
    /// Plays through the static Instance's AudioSource rather than this object's, at a fixed volume
    /// of 0.1.
    /// </summary>
    public void ButtonSound()
    {
        if (Instance.soundOn)
            Instance.GetComponent<AudioSource>().PlayOneShot(Instance.audios[(int)Sound.MenuButton], 0.1f);
    }
}
