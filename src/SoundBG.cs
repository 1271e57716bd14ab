/*
 * Plays background music on one SoundInstance taken from the factory at Init and kept for its
 * lifetime; the mute choice is stored in PlayerPrefs, where 1 means muted. Because a looping
 * instance stays active, the factory does not count it as available for effects.
 */
using UnityEngine;

public class SoundBG : MonoBehaviour
{
    private SoundDictionary soundDictionary;
    private SoundInstance soundInstance;

    private string key_soundBG = "__SOUNDBG__";

    /// <summary>
    /// The clip loops and restarts only if it differs from the current track; the name must exist
    /// in the dictionary, since SetClip calls Equals on the clip it receives.
    /// </summary>
    public void PlayBackgroundSound(string soundName,float volume = 0.6f)
    {
        soundInstance.SetClip(soundDictionary.GetClip(soundName),SoundPlayingMode.Looping,volume);
    }

	// Use this for initialization
    public void Init(SoundDictionary soundDictionary, SoundInstanceFactory factory)
    {
		this.soundDictionary = soundDictionary;
        this.soundInstance = factory.GetInstance();
        this.soundInstance.SetMute(PlayerPrefs.GetInt(key_soundBG, 0) == 1);
    }

    public void Stop()
    {
        this.soundInstance.Stop();
    }

    public void Mute()
    {
        this.soundInstance.SetMute(true);
        PlayerPrefs.SetInt(key_soundBG, 1);
    }

    public void Unmute()
    {
        this.soundInstance.SetMute(false);
        PlayerPrefs.SetInt(key_soundBG, 0);
    }

    public void Toggle()
    {
        // The saved flag is read back from the source after flipping, so it matches the state now
        // in effect.
        this.soundInstance.SetMute(!this.soundInstance.isMute);
        PlayerPrefs.SetInt(key_soundBG, this.soundInstance.isMute ? 1 : 0);
    }

    public bool isMute
    {
        get
        {
            return this.soundInstance.isMute;
        }
    }
}
