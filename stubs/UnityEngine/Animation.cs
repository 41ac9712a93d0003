// Stand-in for Unity's legacy animation: clips, states and their timing, queues and clip events. No pose
// is computed.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length = 1;
        public WrapMode wrapMode;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public AnimationClip(string name, float length, WrapMode wrapMode = WrapMode.Default)
        {
            this.name = name;
            this.length = length;
            this.wrapMode = wrapMode;
        }
        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
        public float floatParameter;
        public string stringParameter;
        public SendMessageOptions messageOptions;
    }

    public sealed class AnimationState
    {
        internal bool playing;
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float time;
        public float speed = 1;
        public WrapMode wrapMode;
        public float length { get { return clip.length; } }
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
        public float normalizedSpeed { get { return speed / length; } set { speed = value * length; } }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        readonly List<AnimationState> queue = new List<AnimationState>();
        WrapMode _wrapMode;
        public AnimationClip clip;
        public bool playAutomatically = true;

        public WrapMode wrapMode
        {
            get { return _wrapMode; }
            set { _wrapMode = value; foreach (var s in states) s.wrapMode = value; }
        }
        public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
        public bool isPlaying { get { return states.Any(s => s.playing); } }
        public int GetClipCount() { return states.Count; }
        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState
            {
                name = newName,
                clip = clip,
                wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : _wrapMode
            });
        }

        internal override void OnEngineAwake()
        {
            if (playAutomatically && clip != null) Play();
        }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        /// <summary>
        /// The mode is ignored and every other state is rewound, because the stub has no layers;
        /// Unity's default StopSameLayer stops only the states on the same layer.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            var state = this[animation];
            if (state == null)
            {
                Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            queue.Clear();
            foreach (var s in states) if (s != state) Rewind(s);
            // A playing state keeps running; a stopped one starts from the beginning.
            if (!state.playing)
            {
                state.time = 0;
                state.playing = true;
            }
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        /// <summary>
        /// fadeLength is ignored, so the state starts at once with no blend, where Unity fades the
        /// weights over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        public AnimationState PlayQueued(string animation) { return Queue(animation); }
        public AnimationState CrossFadeQueued(string animation) { return Queue(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength) { return Queue(animation); }

        AnimationState Queue(string animation)
        {
            var state = this[animation];
            if (state == null)
            {
                Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
                return null;
            }
            if (isPlaying) queue.Add(state);
            else Play(animation);
            return state;
        }

        public void Stop()
        {
            queue.Clear();
            foreach (var s in states) Rewind(s);
        }
        /// <summary>
        /// Does nothing here, while Unity's Sample applies the current states to the animated
        /// objects.
        /// </summary>
        public void Sample() { }

        static void Rewind(AnimationState s)
        {
            s.playing = false;
            s.time = 0;
        }

        internal override void EngineTick(float deltaTime)
        {
            foreach (var s in states.Where(s => s.playing).ToList())
            {
                float from = s.time;
                s.time += deltaTime * s.speed;
                float length = s.length;
                switch (s.wrapMode)
                {
                    case WrapMode.Loop:
                    // PingPong wraps like Loop, so time always runs forward, where Unity plays the
                    // clip forward and then backward.
                    case WrapMode.PingPong:
                        if (s.time >= length && length > 0)
                        {
                            FireEvents(s, from, length);
                            s.time %= length;
                            from = -1;
                        }
                        FireEvents(s, from, s.time);
                        break;
                    case WrapMode.ClampForever:
                        FireEvents(s, from, s.time);
                        if (s.time > length) s.time = length;
                        break;
                    default:
                        FireEvents(s, from, s.time);
                        if (s.time >= length) Rewind(s);
                        break;
                }
            }
            if (!isPlaying && queue.Count > 0)
            {
                var next = queue[0];
                queue.RemoveAt(0);
                var rest = queue.ToList();
                Play(next.name);
                queue.AddRange(rest);
            }
        }

        void FireEvents(AnimationState s, float from, float to)
        {
            foreach (var e in s.clip.events.ToList())
                if (e.time > from && e.time <= to)
                    gameObject.SendMessage(e.functionName, e, e.messageOptions);
        }
    }
}
