// Stand-in for the Unity engine's WaitForEndOfFrame (UnityEngine): a coroutine yield that resumes after LateUpdate, at the frame's end; not Unity's code.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame
    {
    }
}
