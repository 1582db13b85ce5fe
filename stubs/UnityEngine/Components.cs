// Stand-in for the game engine's built-in components: Animator (parameters, and one clip of a set
// length for every state, so a state counts as reached once that clip has played), Animation, ParticleSystem (alive for a set duration after it plays),
// AudioSource, AudioClip, Sprite, renderers with a sorting layer, Camera (screen and world
// coordinates are the same) and a circular 2D trigger collider. Not the engine: nothing is drawn
// or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly bool clipEnded;
        internal AnimatorStateInfo(bool clipEnded) { this.clipEnded = clipEnded; }

        /// <summary>There are no real states: whatever state is asked for counts as reached once the clip has played.</summary>
        public bool IsName(string name) { return clipEnded; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly HashSet<string> triggers = new HashSet<string>();
        /// <summary>How long a clip plays after the animator is enabled or given a trigger or bool.</summary>
        public float clipLength = 0.25f;
        float clipStartedAt;

        internal override void EngineEnable() { clipStartedAt = Time.time; }
        public void SetTrigger(string name) { triggers.Add(name); clipStartedAt = Time.time; }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; clipStartedAt = Time.time; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(Time.time - clipStartedAt >= clipLength - 1e-4f); }
    }

    public class Animation : Behaviour
    {
        /// <summary>How long a play lasts.</summary>
        public float length = 2f;
        public int timesPlayed;
        float playedAt;
        public bool isPlaying { get { return timesPlayed > 0 && Time.time - playedAt < length; } }

        public bool Play()
        {
            timesPlayed++;
            playedAt = Time.time;
            return true;
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>How long the effect stays alive after it starts to play.</summary>
        public float duration = 1f;
        public bool playOnAwake = true;
        bool playing;
        float startedAt;
        int particles;

        public bool isPlaying { get { return playing && Time.time - startedAt < duration; } }

        internal override void EngineEnable() { if (playOnAwake) Play(); }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.playing = true;
                ps.startedAt = Time.time;
                ps.particles = 1;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) ps.playing = false;
        }

        public void Clear(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) ps.particles = 0;
        }

        public bool IsAlive(bool withChildren = true)
        {
            return Systems(withChildren).Any(ps => ps.particles > 0 && Time.time - ps.startedAt < ps.duration);
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
        public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        bool playing;
        float startedAt;

        /// <summary>What was played on this source, oldest first.</summary>
        public readonly List<string> played = new List<string>();

        public bool isPlaying { get { return playing && clip != null && (loop || Time.unscaledTime - startedAt < clip.length); } }

        public void Play()
        {
            playing = true;
            startedAt = Time.unscaledTime;
            if (clip != null) played.Add(clip.name);
        }

        public void PlayOneShot(AudioClip oneShot) { if (oneShot != null) played.Add(oneShot.name); }
        public void Stop() { playing = false; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return new Vector3(position.x, position.y, 0); }
    }

    /// <summary>A circle on the x-y plane; two circles that touch, one of them a trigger, call
    /// OnTriggerEnter2D on both objects once as they meet.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;
        public Vector2 offset;
        internal Vector3 Center { get { return transform.position + (Vector3)offset; } }
    }
}
