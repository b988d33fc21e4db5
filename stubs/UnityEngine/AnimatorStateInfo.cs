// Stand-in for the Unity engine's AnimatorStateInfo (UnityEngine): which state an Animator is in and how far; not Unity's code.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int fullPathHash, float normalizedTime)
        {
            this.fullPathHash = fullPathHash;
            this.normalizedTime = normalizedTime;
        }

        public int fullPathHash { get; private set; }

        public float normalizedTime { get; private set; }
    }
}
