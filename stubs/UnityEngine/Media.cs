// Stand-in for UnityEngine's assets and media components: Sprite, AudioClip, AudioSource, Animator, SpriteRenderer, CanvasGroup.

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
        public float volume = 1f;
        public bool loop, mute;
        public void Play() { }
        public void Stop() { }
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    public sealed class Animator : Behaviour
    {
        public const float StateLength = 0.3f;
        public float speed = 1f;
        public void Play(string stateName) { }
        /// <summary>
        /// Always reports a length of StateLength (0.3) whatever the layer or state, where Unity
        /// gives the length of the state actually playing.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = StateLength };
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
