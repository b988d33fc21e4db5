// Stand-in for the Unity engine's WaitForSecondsRealtime (UnityEngine): a coroutine yield that waits the given unscaled seconds (Time.realtimeSinceStartup); not Unity's code.
namespace UnityEngine
{
    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
