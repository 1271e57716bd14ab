/*
 * Pooled audio player: an instance counts as available while its GameObject is inactive. SetClip
 * activates it, and a one-shot play deactivates it again after the clip's length has passed,
 * returning it to the pool.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundInstance : FactoryInstance
{
    [SerializeField]
    private AudioSource m_source;
    private Coroutine coroutine;

    public override void Init()
    {
        this.gameObject.SetActive(false);
    }

    public override bool isAvaiable
    {
        get
        {
            return !this.gameObject.activeInHierarchy;
        }
    }

    public void SetClip(AudioClip clip, SoundPlayingMode mode = SoundPlayingMode.OneShot,float volume = 0.6f)
    {
        // Activation comes first because Unity cannot start a coroutine on an inactive object.
        this.gameObject.SetActive(true);
        // Compared before the new clip is assigned; clip must not be null here.
        bool diff = !clip.Equals(this.m_source.clip);
        this.m_source.clip = clip;
        this.m_source.volume = volume;
        switch(mode)
        {
            case SoundPlayingMode.OneShot:
                // Any earlier timer is cancelled, so a reused instance is timed by the newer clip;
                // for a 2.5 second clip, the object deactivates 2.5 seconds after this call.
                if(this.coroutine != null)
                {
                    this.StopCoroutine(this.coroutine);
                    this.coroutine = null;
                }
                this.m_source.loop = false;
                this.m_source.Play();
                this.coroutine = StartCoroutine(Wait(clip.length));
                break;
            case SoundPlayingMode.Looping:
                // A looping track that is already playing keeps its position when the same clip is
                // set again.
                if(diff)
                {
                    this.m_source.Play();
                }
                this.m_source.loop = true;
                break;
        }
    }

    /// <summary>
    /// Stop leaves the GameObject active, so the instance still counts as busy to the pool.
    /// </summary>
    public void Stop()
    {
        this.m_source.Stop();
        this.m_source.clip = null;
    }

    IEnumerator Wait(float length)
    {
        yield return Utils.Yielder.GetTimeYielder(length);
        this.gameObject.SetActive(false);
    }

    public void SetMute(bool mute)
    {
        this.m_source.mute = mute;
    }

    public bool isMute
    {
        get
        {
            return this.m_source.mute;
        }
    }
}
