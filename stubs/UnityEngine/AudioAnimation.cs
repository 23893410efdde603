// Stand-in for the Unity engine's audio (AudioClip, AudioSource, AudioListener) and legacy animation
// (Animation, AnimationState, AnimationClip) plus Animator parameters. Nothing is heard or animated:
// playback positions follow the clock (real time for audio, game time for animation) from the
// moment Play was called, so isPlaying behaves as in the engine. Own code, written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }

        /// <summary>Host side: a clip of the given length in seconds.</summary>
        public static AudioClip Create(string name, float seconds)
        {
            return Create(name, (int)Math.Round(seconds * 44100.0), 1, 44100, false);
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        bool _playing;
        float _start, _oneShotUntil;   // real time; _start is when position 0 played
        int _oneShots;

        static float Now { get { return Time.realtimeSinceStartup; } }
        float Length { get { return clip != null ? clip.length : 0f; } }
        float Elapsed { get { return (Now - _start) * Mathf.Abs(pitch); } }

        /// <summary>How many PlayOneShot calls there were (host side, to check sounds).</summary>
        public int oneShotCount { get { return _oneShots; } }

        public bool isPlaying
        {
            get
            {
                if (Now < _oneShotUntil) return true;
                if (!_playing || clip == null) return false;
                if (!loop && Elapsed >= Length) _playing = false;
                return _playing;
            }
        }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            if (clip == null) return;
            _playing = true;
            _start = Now + delay;
        }

        public void Stop() { _playing = false; _oneShotUntil = 0f; }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            _oneShots++;
            _oneShotUntil = Mathf.Max(_oneShotUntil, Now + clip.length / Mathf.Max(Mathf.Abs(pitch), 1e-6f));
        }

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { Stop(); }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        static void ResetStatics() { volume = 1f; }
    }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AnimationClip : Object
    {
        public AnimationClip() { }

        /// <summary>Host side: a clip with a name and a length in seconds.</summary>
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }

        public float length { get; private set; }
    }

    /// <summary>A clip's playback on one Animation: time runs with game time while it plays.</summary>
    public sealed class AnimationState
    {
        internal readonly int owner;
        bool _playing;
        float _time, _since;   // time at the moment _since (Time.time)

        internal AnimationState(int owner, AnimationClip clip, string name)
        {
            this.owner = owner;
            this.clip = clip;
            this.name = name;
        }

        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public float length { get { return clip.length; } }
        public float weight { get; set; } = 1f;
        public int layer { get; set; }

        float _speed = 1f;

        public bool enabled
        {
            get { Update(); return _playing; }
            set { float t = time; _playing = value; time = t; }
        }

        public float time
        {
            get { Update(); return _playing ? _time + (Time.time - _since) * _speed : _time; }
            set { _time = value; _since = Time.time; }
        }

        /// <summary>A clip that plays once stops and rewinds when it reaches its end.</summary>
        void Update()
        {
            if (!_playing) return;
            float t = _time + (Time.time - _since) * _speed;
            if (t >= length || t < 0f) { _playing = false; _time = 0f; }
        }

        internal AnimationState CopyFor(int newOwner)
        {
            return new AnimationState(newOwner, clip, name) { weight = weight, layer = layer };
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> _states = new List<AnimationState>();

        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;

        // A copy made by Instantiate shares the original's states; it gets its own on first use.
        List<AnimationState> States
        {
            get
            {
                if (_states.Count > 0 && _states[0].owner != GetInstanceID()) _states = _states.ConvertAll(s => s.CopyFor(GetInstanceID()));
                return _states;
            }
        }

        public AnimationState this[string name] { get { return States.Find(s => s.name == name); } }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            var state = new AnimationState(GetInstanceID(), clip, newName);
            States.Add(state);
        }

        /// <summary>Host side: adds a clip of the given length; the first one becomes the default clip.</summary>
        public AnimationState AddClip(string name, float length)
        {
            var c = new AnimationClip(name, length);
            AddClip(c, name);
            if (clip == null) clip = c;
            return this[name];
        }

        public void RemoveClip(string clipName) { States.RemoveAll(s => s.name == clipName); }

        public bool isPlaying { get { return States.Exists(s => s.enabled); } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

        public bool Play()
        {
            if (clip == null) return false;
            AnimationState s = States.Find(x => x.clip == clip) ?? this[clip.name];
            return s != null && Play(s.name);
        }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        /// <summary>Plays the named state from its current time (from the start if it was stopped); the others stop.</summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            foreach (AnimationState o in States)
                if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.time = 0f; }
            s.enabled = true;
            return true;
        }

        public void Stop() { foreach (AnimationState s in States) { s.enabled = false; s.time = 0f; } }
        public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }

        /// <summary>Applies the current state to the object; there are no curves to apply here.</summary>
        public void Sample() { }

        public IEnumerator GetEnumerator() { return new List<AnimationState>(States).GetEnumerator(); }

        void OnEnable() { if (playAutomatically && clip != null && !isPlaying) Play(); }
    }

    /// <summary>Keeps the parameters the game sets, readable back; there is no state machine.</summary>
    public sealed class Animator : Behaviour
    {
        List<string> _trueBools = new List<string>();

        public void SetBool(string name, bool value)
        {
            _trueBools.Remove(name);
            if (value) _trueBools.Add(name);
        }

        public bool GetBool(string name) { return _trueBools.Contains(name); }
    }
}
