// Stand-in for the Unity engine's Coroutine (UnityEngine): a running routine, which another coroutine can yield to wait for its end; not Unity's code.
using System;
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool done;
        internal bool awaiting;
        internal bool endOfFrame;
        internal int resumeFrame;
        internal double untilTime;
        internal double untilRealtime;
        internal Coroutine waiter;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }

        /// <summary>
        /// Runs to the next yield and records the wait: null (or anything else) until the next
        /// frame's coroutine phase, WaitForEndOfFrame until this frame's end (the next one's once it
        /// has begun), WaitForSeconds / WaitForSecondsRealtime until a clock, a Coroutine or
        /// IEnumerator until its end.
        /// </summary>
        internal void Step()
        {
            bool more = false;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Host.Report(e);
            }
            if (done)
            {
                return;
            }
            if (!more)
            {
                Host.Finish(this);
                return;
            }
            object wait = routine.Current;
            endOfFrame = wait is WaitForEndOfFrame;
            resumeFrame = endOfFrame && !Host.endOfFrameStarted ? Time.frameCount : Time.frameCount + 1;
            untilTime = wait is WaitForSeconds ? Time.clock + ((WaitForSeconds)wait).seconds : 0;
            untilRealtime = wait is WaitForSecondsRealtime ? Time.realClock + ((WaitForSecondsRealtime)wait).seconds : 0;
            Coroutine other = wait is IEnumerator ? owner.StartCoroutine((IEnumerator)wait) : wait as Coroutine;
            if (other != null && !other.done)
            {
                awaiting = true;
                other.waiter = this;
            }
        }
    }
}
