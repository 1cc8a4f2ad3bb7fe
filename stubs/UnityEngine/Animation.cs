// Stand-in of the Unity engine (UnityEngine) for building and running the game on .NET: legacy animation
// and Mecanim that keep their values. Nothing is posed. A legacy state plays in game time from Play until
// Stop, or, unless it loops, until its clip's length has passed (blank clips have length 0, so they end
// on the next frame). Queued plays start at once. Clip events are not fired. The Animator has no
// state machine: parameters are stored, and the state changes through Play and the transitions the content names.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; private set; }
        public WrapMode wrapMode { get; set; }
        public void AddEvent(AnimationEvent evt) { }
    }

    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public class AnimationState
    {
        float t, at;
        bool on;
        internal AnimationState(AnimationClip clip) { this.clip = clip; wrapMode = clip.wrapMode; }

        public AnimationClip clip { get; }
        public float length { get { return clip.length; } }
        public float speed { get; set; } = 1f;
        public float weight { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationBlendMode blendMode { get; set; }
        public bool enabled { get { Tick(); return on; } set { Tick(); on = value; } }
        public float time { get { Tick(); return t; } set { Tick(); t = value; } }
        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
        public void AddMixingTransform(Transform mix) { }

        void Tick()
        {
            if (on)
            {
                t += (Time.time - at) * speed;
                if (t > length && wrapMode != WrapMode.Loop && wrapMode != WrapMode.PingPong && wrapMode != WrapMode.ClampForever)
                {
                    on = false;
                    t = 0f;
                }
            }
            at = Time.time;
        }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState(new AnimationClip { name = name });
                return s;
            }
        }

        public bool isPlaying
        {
            get { foreach (AnimationState s in states.Values) if (s.enabled) return true; return false; }
        }

        public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.enabled; }

        public AnimationClip GetClip(string name) { return this[name].clip; }

        public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState(clip); }

        // There is no default clip to play.
        public bool Play() { return false; }

        // Stops the other states of the same layer; a state already playing goes on without rewinding.
        public bool Play(string name)
        {
            AnimationState s = this[name];
            foreach (var o in states)
                if (o.Value != s && o.Value.layer == s.layer) Stop(o.Key);
            if (!s.enabled) { s.time = 0f; s.enabled = true; }
            return true;
        }

        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public AnimationState PlayQueued(string name) { return PlayQueued(name, QueueMode.CompleteOthers); }
        public AnimationState PlayQueued(string name, QueueMode queue) { Play(name); return this[name]; }
        public AnimationState CrossFadeQueued(string name, float fadeLength) { return PlayQueued(name); }
        public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue) { return PlayQueued(name, queue); }

        public void Stop() { foreach (string name in states.Keys) Stop(name); }
        public void Stop(string name) { AnimationState s; if (states.TryGetValue(name, out s)) { s.enabled = false; s.time = 0f; } }
        public void Sample() { }
    }

    // No state machine: the host, which supplies the missing content, names which parameter, once set on,
    // moves layer 0 to which state, and which state layer 0 starts in.
    public class RuntimeAnimatorController : Object
    {
        internal readonly Dictionary<int, int> transitions = new Dictionary<int, int>();
        internal int entry;

        public void AddTransition(string parameter, string state) { transitions[Animator.StringToHash(parameter)] = Animator.StringToHash(state); }

        public void SetEntry(string state) { entry = Animator.StringToHash(state); }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimationClip this[string name] { set { } }
    }

    public struct AnimatorStateInfo
    {
        public int nameHash { get; internal set; }
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> values = new Dictionary<int, float>();
        readonly Dictionary<int, int> current = new Dictionary<int, int>();
        float since;

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // FNV-1a: the same name always gives the same hash.
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char ch in name) h = (h ^ ch) * 16777619;
            return (int)h;
        }

        public void SetFloat(int id, float value) { values[id] = value; }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public float GetFloat(int id) { float v; values.TryGetValue(id, out v); return v; }
        public void SetInteger(int id, int value) { values[id] = value; }
        public bool GetBool(int id) { float v; values.TryGetValue(id, out v); return v != 0f; }
        public void SetBool(int id, bool value) { values[id] = value ? 1f : 0f; if (value) Transit(id); }
        public void SetTrigger(int id) { values[id] = 1f; Transit(id); }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { values[id] = 0f; }
        public void SetLayerWeight(int layer, float weight) { }
        public bool IsInTransition(int layer) { return false; }
        public void Play(int stateNameHash) { current[0] = stateNameHash; since = Time.time; }

        // An override controller runs its base controller's graph; a state is not re-entered by its own transition.
        RuntimeAnimatorController Graph
        {
            get
            {
                var c = runtimeAnimatorController;
                while (c is AnimatorOverrideController o && o.runtimeAnimatorController != null) c = o.runtimeAnimatorController;
                return c;
            }
        }

        void Transit(int id)
        {
            int state;
            if (Graph != null && Graph.transitions.TryGetValue(id, out state) && GetCurrentAnimatorStateInfo(0).nameHash != state) Play(state);
        }

        // A state plays for one second of game time per loop.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            int h;
            if (!current.TryGetValue(layer, out h) && layer == 0 && Graph != null) h = Graph.entry;
            return new AnimatorStateInfo { nameHash = h, length = 1f, normalizedTime = h == 0 ? 0f : (Time.time - since) * speed };
        }
    }
}
