// Stand-in for the Unity engine's MonoBehaviour (UnityEngine): the base of game scripts, with coroutines; not Unity's code.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The Host finds the messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
    /// OnDisable, OnDestroy) by name on the class or its base classes, public or not.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awakened;
        internal bool enabledCalled;
        internal bool started;

        /// <summary>
        /// Runs the routine at once up to its first yield. On an inactive object it logs an error
        /// and returns null, as Unity does.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Host.Methods(GetType(), methodName).Find(x => x.GetParameters().Length == 0);
            return Host.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Host.StopCoroutines(this, c => c.routine == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Host.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this, c => true);
        }
    }
}
