// Stand-in for UnityEngine (Unity engine): Animator playing named states whose clips send animation events. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public int intParameter;
        public float floatParameter;
    }

    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> evts = new List<AnimationEvent>();
        public float length;
        public AnimationEvent[] events
        {
            get { return evts.ToArray(); }
            set { evts.Clear(); if (value != null) evts.AddRange(value); }
        }
        public void AddEvent(AnimationEvent evt) { evts.Add(evt); }
    }

    public class RuntimeAnimatorController : Object
    {
        AnimationClip[] clips;
        public AnimationClip[] animationClips { get { return (AnimationClip[])clips.Clone(); } }
        // Host helper, NOT Unity API: a controller whose states are the given clips (state name = clip name).
        public RuntimeAnimatorController(params AnimationClip[] clips) { this.clips = clips ?? new AnimationClip[0]; }
        // Host helper, NOT Unity API: the state an Animator plays when its object is enabled (none when null).
        public string DefaultState;
        internal AnimationClip Find(string name)
        {
            foreach (AnimationClip c in clips) if (c != null && c.name == name) return c;
            return null;
        }
    }

    // Play(state) records the state per layer; each frame the state's time advances by deltaTime * speed and the
    // clip's events that the time reaches are sent once per play with SendMessage (DontRequireReceiver).
    // Simplifications: no loops and no blending; playing the state that already plays restarts it (Unity only
    // restarts it when a normalizedTime is given); an unknown state is kept by name and plays without events.
    // As Unity does by default (keepAnimatorStateOnDisable false), disabling forgets every layer's state and enabling
    // plays the controller's default state.
    public class Animator : Behaviour
    {
        sealed class LayerState
        {
            public string name; public AnimationClip clip; public float time; public bool[] fired; public AnimationEvent[] events;
        }
        readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();

        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (layer < 0) layer = 0;
            var clip = runtimeAnimatorController != null ? runtimeAnimatorController.Find(stateName) : null;
            var s = new LayerState { name = stateName, clip = clip, events = clip != null ? clip.events : new AnimationEvent[0] };
            if (clip != null && !float.IsNegativeInfinity(normalizedTime)) s.time = normalizedTime * clip.length;
            s.fired = new bool[s.events.Length];
            for (int i = 0; i < s.events.Length; i++) s.fired[i] = s.events[i].time < s.time; // skipped by a later start
            layers[layer] = s;
        }

        internal override void EngineEnable(bool on)
        {
            layers.Clear();
            if (on && runtimeAnimatorController != null && runtimeAnimatorController.DefaultState != null) Play(runtimeAnimatorController.DefaultState);
        }

        // Host face, NOT Unity API: the state last played on a layer (null if none) and its time in seconds.
        public string GetState(int layer = 0) { LayerState s; return layers.TryGetValue(layer, out s) ? s.name : null; }
        public float GetStateTime(int layer = 0) { LayerState s; return layers.TryGetValue(layer, out s) ? s.time : 0f; }

        internal override void EngineUpdate()
        {
            foreach (var pair in new List<KeyValuePair<int, LayerState>>(layers))
            {
                LayerState s = pair.Value;
                s.time += Time.deltaTime * speed;
                // events in time order; stop when an event handler replaced this layer's state or the object is gone
                for (bool more = true; more;)
                {
                    more = false; int next = -1;
                    for (int i = 0; i < s.events.Length; i++)
                        if (!s.fired[i] && s.events[i].time <= s.time && (next < 0 || s.events[i].time < s.events[next].time)) next = i;
                    if (next < 0) break;
                    s.fired[next] = true;
                    Send(s.events[next]);
                    LayerState now;
                    more = this != null && layers.TryGetValue(pair.Key, out now) && now == s;
                }
            }
        }

        // The parameter sent is the first one set: string, then float, then int; none set sends no parameter.
        void Send(AnimationEvent e)
        {
            if (!string.IsNullOrEmpty(e.stringParameter)) gameObject.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
            else if (e.floatParameter != 0f) gameObject.SendMessage(e.functionName, e.floatParameter, SendMessageOptions.DontRequireReceiver);
            else if (e.intParameter != 0) gameObject.SendMessage(e.functionName, e.intParameter, SendMessageOptions.DontRequireReceiver);
            else gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
        }
    }
}
