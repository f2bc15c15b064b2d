// Stand-in for Unity's UnityEngine.Animator, RuntimeAnimatorController, StateMachineBehaviour and AnimatorStateInfo (engine stub; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // The stand-in's controller: named states, each with its behaviours. A state is entered when a bool of
    // its name turns true or a trigger of its name is set (the trigger is consumed).
    public class RuntimeAnimatorController : Object
    {
        internal sealed class State { public string name; public StateMachineBehaviour[] behaviours; }
        internal List<State> states = new List<State>();

        public RuntimeAnimatorController AddState(string name, params StateMachineBehaviour[] behaviours)
        {
            states.Add(new State { name = name, behaviours = behaviours ?? new StateMachineBehaviour[0] });
            return this;
        }

        internal State Find(string name) => states.Find(s => s.name == name);
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_Time;
        public int shortNameHash => Animator.StringToHash(m_Name ?? "");
        public int fullPathHash => Animator.StringToHash("Base Layer." + (m_Name ?? ""));
        public float normalizedTime => m_Time;
        /// <summary>
        /// Fixed at 1 in this stub, so normalizedTime is the seconds since the state was entered,
        /// scaled by speed; in Unity, length is the clip's length and normalizedTime is time
        /// divided by it.
        /// </summary>
        public float length => 1f;
        public bool IsName(string name) => name == m_Name || name == "Base Layer." + m_Name;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public bool applyRootMotion;

        // Parameter values and the current state are runtime state, not copied by Instantiate.
        [NonSerialized] Dictionary<string, object> m_Params;
        [NonSerialized] HashSet<string> m_Triggers;
        [NonSerialized] List<string> m_Pending;
        [NonSerialized] string m_State;
        [NonSerialized] float m_StateTime;

        Dictionary<string, object> Params => m_Params ?? (m_Params = new Dictionary<string, object>());
        HashSet<string> Triggers => m_Triggers ?? (m_Triggers = new HashSet<string>());
        List<string> Pending => m_Pending ?? (m_Pending = new List<string>());

        public static int StringToHash(string name)
        {
            unchecked { int h = 17; foreach (char ch in name) h = h * 31 + ch; return h; }
        }

        // Like Unity, an animator whose object is inactive ignores parameter changes.
        bool Playing => this != null && gameObject.activeInHierarchy;

        T Get<T>(string name) => Params.TryGetValue(name, out var v) && v is T t ? t : default(T);

        public bool GetBool(string name) => Get<bool>(name);
        public float GetFloat(string name) => Get<float>(name);
        public int GetInteger(string name) => Get<int>(name);

        public void SetBool(string name, bool value)
        {
            if (!Playing) return;
            bool was = GetBool(name);
            Params[name] = value;
            if (value && !was) Pending.Add(name);
        }
        public void SetFloat(string name, float value) { if (Playing) Params[name] = value; }
        public void SetInteger(string name, int value) { if (Playing) Params[name] = value; }
        public void SetTrigger(string name)
        {
            if (!Playing) return;
            Triggers.Add(name);
            Pending.Add(name);
        }
        public void ResetTrigger(string name) { Triggers.Remove(name); }

        public void Rebind()
        {
            Params.Clear(); Triggers.Clear(); Pending.Clear();
            m_State = null; m_StateTime = 0f;
        }

        /// <summary>
        /// The layer index is ignored in this stub, while Unity reports the state of the given
        /// layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_Name = m_State, m_Time = m_StateTime };

        void Advance()
        {
            m_StateTime += Time.deltaTime * speed;
            if (m_Pending == null || m_Pending.Count == 0) return;
            var names = m_Pending.ToArray();
            m_Pending.Clear();
            foreach (var name in names)
            {
                bool trigger = Triggers.Contains(name);
                if (!trigger && !GetBool(name)) continue;
                var state = runtimeAnimatorController != null ? runtimeAnimatorController.Find(name) : null;
                if (state == null) continue;
                if (trigger) Triggers.Remove(name);
                m_State = name; m_StateTime = 0f;
                var info = GetCurrentAnimatorStateInfo(0);
                // Only OnStateEnter is sent in this stub, and OnStateUpdate and OnStateExit are
                // never called; Unity calls them each frame and on leaving a state.
                foreach (var b in state.behaviours)
                {
                    if (b != null) b.OnStateEnter(this, info, 0);
                    if (this == null || !isActiveAndEnabled) return;
                }
            }
        }

        internal static void Tick()
        {
            foreach (var a in new List<Animator>(Engine.All<Animator>()))
                if (a != null && a.isActiveAndEnabled) a.Advance();
        }
    }
}
