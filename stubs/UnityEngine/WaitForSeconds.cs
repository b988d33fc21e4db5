// Stand-in for the Unity engine's WaitForSeconds (UnityEngine): a coroutine yield that waits the given scaled seconds (Time.time); not Unity's code.
namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
