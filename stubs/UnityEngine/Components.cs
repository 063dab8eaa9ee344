// Stand-in for Unity's built-in components and assets: colliders, Rigidbody, renderers, camera,
// Animator, audio, particles, canvas group. No rendering, sound or real physics: only their state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Taken as a sphere of its radius around its object, whatever its shape.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class SphereCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class BoxCollider : Collider { }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64
    }

    /// <summary>Moves by its velocity each fixed step, no gravity; frozen axes hold.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [NonSerialized] internal bool visible;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3((position.x - cam.x) * 20 + Screen.width / 2f, (position.y + position.z - cam.z) * 20 + Screen.height / 2f, 0);
        }
    }

    public sealed class AnimationClip : Object { }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    /// <summary>
    /// Parameters and a current state ("Idle" at first). A trigger with a sequence given by the scene
    /// plays its states for their lengths, then goes back to "Idle"; other triggers stay set.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        HashSet<string> triggers = new HashSet<string>();
        Dictionary<string, (string state, float length)[]> sequences = new Dictionary<string, (string, float)[]>();
        (string state, float length)[] playing;
        string state = "Idle";
        int step;
        float time;
        bool playback;

        public void AddSequence(string trigger, params (string state, float length)[] states)
        {
            sequences[trigger] = states;
        }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }

        public void SetTrigger(string name)
        {
            if (sequences.TryGetValue(name, out playing))
            {
                step = 0;
                time = 0;
                state = playing[0].state;
            }
            else
            {
                triggers.Add(name);
            }
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            playing = null;
            state = stateName;
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            playing = null;
        }

        public void StartPlayback() { playback = true; }
        public void StopPlayback() { playback = false; }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = state } } };
        }

        internal void Advance(float delta)
        {
            for (time += enabled && !playback ? delta * speed : 0; playing != null && time >= playing[step].length; step++)
            {
                time -= playing[step].length;
                state = step + 1 < playing.Length ? playing[step + 1].state : "Idle";
                playing = step + 1 < playing.Length ? playing : null;
            }
        }

        public override string ToString()
        {
            return state + (enabled ? "" : " disabled") + (playback ? " playback" : "")
                + string.Concat(bools.Where(b => b.Value).Select(b => " " + b.Key)) + string.Concat(triggers.Select(t => " " + t + "!"));
        }
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    /// <summary>A clip that does not loop stops after its length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        float time;

        public void Play()
        {
            isPlaying = true;
            time = 0;
        }

        public void Stop() { isPlaying = false; }

        internal void Advance(float delta)
        {
            time += delta;
            isPlaying &= loop || time < (clip != null ? clip.length : 1);
        }
    }

    public class AudioListener : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        Color startColor = Color.white;

        public void Play() { isPlaying = true; }

        public MainModule main { get { return new MainModule { system = this }; } }

        /// <summary>A struct whose writes go through to its system.</summary>
        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get { return system.startColor; } set { system.startColor = value; } }
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Font : Object { }
    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
    }
}
