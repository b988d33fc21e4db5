// Stand-in for the Unity engine's Animator (UnityEngine): holds parameters and the current state, plays no clips; not Unity's code.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<int, List<StateMachineBehaviour>> stateBehaviours = new Dictionary<int, List<StateMachineBehaviour>>();
        private AnimatorStateInfo state;

        /// <summary>
        /// The CRC-32 of the name's UTF-8 bytes.
        /// </summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return (int)~crc;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        /// <summary>
        /// Also reads a trigger: true from SetTrigger until ResetTrigger.
        /// </summary>
        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void SetTrigger(string name)
        {
            bools[name] = true;
        }

        public void ResetTrigger(string name)
        {
            bools[name] = false;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return state;
        }

        /// <summary>
        /// Makes the state current at normalizedTime (it stays there: no clip time passes) and calls
        /// OnStateEnter on the behaviours added for it.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            state = new AnimatorStateInfo(stateNameHash, normalizedTime);
            List<StateMachineBehaviour> list;
            if (stateBehaviours.TryGetValue(stateNameHash, out list))
            {
                foreach (StateMachineBehaviour b in list.ToArray())
                {
                    b.OnStateEnter(this, state, layer < 0 ? 0 : layer);
                }
            }
        }

        /// <summary>
        /// Stand-in only (the editor's state machine in Unity): attaches a behaviour to a state.
        /// </summary>
        public void AddStateBehaviour(int stateNameHash, StateMachineBehaviour behaviour)
        {
            if (!stateBehaviours.ContainsKey(stateNameHash))
            {
                stateBehaviours[stateNameHash] = new List<StateMachineBehaviour>();
            }
            stateBehaviours[stateNameHash].Add(behaviour);
        }
    }
}
