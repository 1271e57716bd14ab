/*
 * Audio startup: loads the clip dictionary from dictionaryPath under Resources and prepares the
 * instance pool. It then hands both to the effect player and the music player.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundSystem : SU_SingletonSystem<SoundSystem>
{
    // Path to Sound Dictionary
    public string dictionaryPath;

    // Sound Dictionary
    private SoundDictionary soundDictionary;

    [SerializeField]
    private SoundInstanceFactory soundFactory;
    [SerializeField]
    private SoundEffect soundEffect;
    [SerializeField]
    private SoundBG soundBG;

    public static SoundEffect soundEffects
    {
        get
        {
            return Instance.soundEffect;
        }
    }

    public static SoundBG soundBGs
    {
        get
        {
            return Instance.soundBG;
        }
    }

    public override void StartSystem()
    {
        base.StartSystem();
        this.soundDictionary = SoundDictionary.LoadFromPath(this.dictionaryPath);

        // The factory is initialized before the players because SoundBG.Init takes an instance
        // from it immediately.
        this.soundFactory.Init();

        this.soundEffect.Init(this.soundDictionary, this.soundFactory);
        this.soundBG.Init(this.soundDictionary, this.soundFactory);
    }
}
