// Stand-in for the Unity engine, written for this project: Animator. It keeps its parameters and the
// state played; a state found in the host's clip table sends that clip's animation events, each after
// its time, to the Animator's GameObject. This is how animation events run here.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        static readonly Dictionary<string, (float time, string method)[]> s_Clips = new Dictionary<string, (float, string)[]>();

        /// <summary>Host: the clip table key prefix ("controller/state"), and the clip played on enable.</summary>
        public string controller;
        public string entryClip;
        /// <summary>The state played last.</summary>
        public string state;

        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        (float time, string method)[] m_Events;
        float m_Time;
        int m_Next;

        /// <summary>Host: a clip's animation events, under "state" or "controller/state".</summary>
        public static void AddClip(string name, params (float time, string method)[] events) { s_Clips[name] = events; }

        internal void OnEnabled() { if (!string.IsNullOrEmpty(entryClip)) Play(entryClip); }

        bool TryClip(string name)
        {
            if (!(controller != null && s_Clips.TryGetValue(controller + "/" + name, out var events)) && !s_Clips.TryGetValue(name, out events)) return false;
            state = name;
            m_Events = events;
            m_Time = 0;
            m_Next = 0;
            return true;
        }

        public void Play(string stateName) { if (!TryClip(stateName)) { state = stateName; m_Events = null; } }
        public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }
        public void SetTrigger(string name) { TryClip(name); }
        public void ResetTrigger(string name) { }
        public void SetBool(string name, bool value) { m_Bools[name] = value; TryClip(name + "=" + (value ? "true" : "false")); }
        public bool GetBool(string name) { return m_Bools.TryGetValue(name, out bool v) && v; }
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetInteger(string name, int value) { m_Ints[name] = value; }

        internal void Step(float dt)
        {
            if (m_Events == null) return;
            (float time, string method)[] events = m_Events;
            m_Time += dt;
            while (m_Events == events && m_Next < events.Length && events[m_Next].time <= m_Time + 1e-5f)
                gameObject.SendMessage(events[m_Next++].method);
        }
    }
}
