// Stand-in for the Unity engine's Bounds (UnityEngine): an axis-aligned box, of which only the size is kept; not Unity's code.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 size;
    }
}
