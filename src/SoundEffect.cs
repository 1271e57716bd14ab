/*
 * Plays one-shot sound effects, each on an instance taken from the shared factory. It keeps its
 * own mute flag, persisted in PlayerPrefs under a key separate from the music's.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour
{
    private SoundDictionary dictionary;
    private SoundInstanceFactory factory;

    private bool m_isMute;
    private string key_soundFx = "__SOUNDFX__";

    public void Init(SoundDictionary dictionary, SoundInstanceFactory factory)
    {
        this.dictionary = dictionary;
        this.factory = factory;

        this.m_isMute = PlayerPrefs.GetInt(key_soundFx, 0) == 1;
    }

    public void PlaySoundEffect(string soundName, float volume = 1)
    {
        // While muted, no instance is taken at all, rather than playing silently.
        if (this.m_isMute)
        {
            return;
        }

        // Before Init both references are null and the call does nothing; an unknown clip name is
        // skipped the same way.
        if (this.dictionary != null && this.factory != null)
        {
            AudioClip clip = this.dictionary.GetClip(soundName);
            if (clip != null)
            {
                SoundInstance instance = this.factory.GetInstance();
                instance.SetClip(clip,SoundPlayingMode.OneShot, volume);
            }
        }
    }

    public bool isMute
    {
        get
        {
            return this.m_isMute;
        }
    }

    public void Mute()
    {
        this.m_isMute = true;
        PlayerPrefs.SetInt(key_soundFx, 1);
    }

    public void Unmute()
    {
        this.m_isMute = false;
        PlayerPrefs.SetInt(key_soundFx, 0);
    }

    public void Toggle()
    {
        this.m_isMute = !this.m_isMute;
        PlayerPrefs.SetInt(key_soundFx, this.m_isMute ? 1 : 0);
    }
}
