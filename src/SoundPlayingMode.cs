/*
 * Two sound playback modes: a single play or a looping one.
 */
using UnityEngine;
using UnityEngine.UI;

public enum SoundPlayingMode {
    OneShot,
    Looping,
}
