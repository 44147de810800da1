// Stand-in for Unity's legacy Animation (with AnimationState, PlayMode, QueueMode) and the Animator.
// An Animation has the clips named in clips ("Swim|Hit:0.5": a name, optionally ":seconds",
// 1 second by default). Playing a clip runs its state for its length as time passes (at the state's
// speed); queued clips start when the others have stopped (CompleteOthers) or at once (PlayNow).
// The Animator keeps the parameters it is given.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public class AnimationState
    {
        internal bool m_playing;

        internal AnimationState(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public string name { get; private set; }
        public float length { get; private set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;

        public static implicit operator bool(AnimationState state) { return !ReferenceEquals(state, null); }
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        readonly List<AnimationState> m_queue = new List<AnimationState>();
        string[] m_clipNames = new string[0];
        string[] m_builtFrom;

        public string[] clips
        {
            get { return m_clipNames; }
            set { m_clipNames = value ?? new string[0]; }
        }

        // The states of the clips named (a copy made by Instantiate builds its own).
        Dictionary<string, AnimationState> States
        {
            get
            {
                if (m_builtFrom == m_clipNames) return m_states;
                m_builtFrom = m_clipNames;
                m_states.Clear();
                foreach (string item in m_clipNames)
                {
                    string[] parts = item.Split(':');
                    float length = parts.Length > 1 ? float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 1f;
                    m_states[parts[0]] = new AnimationState(parts[0], length);
                }
                return m_states;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                return States.TryGetValue(name, out s) ? s : null;
            }
        }

        AnimationState Find(string name)
        {
            AnimationState s = this[name];
            if (s == null) Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
            return s;
        }

        void StopOthers(AnimationState keep)
        {
            foreach (AnimationState s in States.Values)
                if (s != keep) s.m_playing = false;
        }

        /// <summary>
        /// The mode is ignored here: every other state stops, as with PlayMode.StopAll in Unity,
        /// where StopSameLayer stops only the animations on the same layer.
        /// </summary>
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState s = Find(animation);
            if (s == null) return false;
            m_queue.Clear();
            StopOthers(s);
            s.time = 0f;
            s.m_playing = true;
            return true;
        }

        // Fades over to the clip: the others stop; a clip already playing goes on from where it is.
        public void CrossFade(string animation)
        {
            AnimationState s = Find(animation);
            if (s == null) return;
            m_queue.Clear();
            StopOthers(s);
            if (!s.m_playing) s.time = 0f;
            s.m_playing = true;
        }

        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            return Queue(animation, queue, false);
        }

        /// <summary>
        /// fadeLength is ignored, so a PlayNow start cuts over at once and a CompleteOthers one
        /// starts at once when the others end; Unity blends the clip in over fadeLength seconds.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers)
        {
            return Queue(animation, queue, true);
        }

        AnimationState Queue(string animation, QueueMode queue, bool fade)
        {
            AnimationState s = Find(animation);
            if (s == null) return null;
            if (queue == QueueMode.CompleteOthers)
            {
                m_queue.Add(s);
                return s;
            }
            if (fade) StopOthers(s);
            s.time = 0f;
            s.m_playing = true;
            return s;
        }

        public void Stop()
        {
            m_queue.Clear();
            // States keep their time in this stub, while Unity's Stop also rewinds the stopped
            // animations to the start.
            foreach (AnimationState s in States.Values) s.m_playing = false;
        }

        void Update()
        {
            bool any = false;
            foreach (AnimationState s in States.Values)
            {
                if (!s.m_playing) continue;
                s.time += Time.deltaTime * s.speed;
                if (s.time >= s.length || s.time < 0f) s.m_playing = false;
                any |= s.m_playing;
            }
            if (!any && m_queue.Count > 0)
            {
                AnimationState next = m_queue[0];
                m_queue.RemoveAt(0);
                next.time = 0f;
                next.m_playing = true;
            }
        }
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();

        /// <summary>
        /// The trigger stays set in this stub; in Unity a transition that uses a trigger resets it,
        /// and a name the controller does not define gives a warning.
        /// </summary>
        public void SetTrigger(string name) { m_parameters[name] = true; }
        public void SetBool(string name, bool value) { m_parameters[name] = value; }
    }
}
