/*
 * Loads every AudioClip under a Resources path once and looks clips up by asset name, returning
 * null for unknown names.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundDictionary
{
    private Dictionary<string, AudioClip> dicts;

    private SoundDictionary(string path)
    {
        this.dicts = new Dictionary<string, AudioClip>();

        AudioClip[] clips = Resources.LoadAll<AudioClip>(path);

        foreach (AudioClip music in clips)
        {
            // Dictionary.Add throws on a repeated name, so clip names under the path must be
            // unique.
            dicts.Add(music.name, music);
        }
    }

    public static SoundDictionary LoadFromPath(string path)
    {
        return new SoundDictionary(path);
    }

    public AudioClip GetClip(string name)
    {
        if (dicts.ContainsKey(name))
        {
            return dicts[name];
        }
        return null;
    }
}
