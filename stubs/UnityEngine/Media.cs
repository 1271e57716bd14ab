// Stand-in for UnityEngine's assets and media components: Sprite, AudioClip, AudioSource, Animator, SpriteRenderer, CanvasGroup.
using System;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public static Sprite Create(string name) => new Sprite { name = name };
    }

    public sealed class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake = true;
        bool playing;
        double startedAt;
        public bool isPlaying => playing && (loop || clip == null || Time.t - startedAt < clip.length);
        public void Play() { playing = true; startedAt = Time.t; }
        public void Stop() => playing = false;
        public void Pause() => playing = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => state == name;
    }

    public sealed class Animator : Behaviour
    {
        public const float StateLength = 0.3f;
        public float speed = 1f;
        double playedAt;
        /// <summary>Host-facing: the state last passed to Play (null before any).</summary>
        public string currentState { get; private set; }
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer, float normalizedTime = 0f) { currentState = stateName; playedAt = Time.t; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo
        {
            state = currentState, length = StateLength,
            normalizedTime = (float)((Time.t - playedAt) * speed / StateLength)
        };
        public void SetTrigger(string name) { }
        public void ResetTrigger(string name) { }
        public void SetBool(string name, bool value) { }
        public void SetInteger(string name, int value) { }
        public void SetFloat(string name, float value) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
    }
}
