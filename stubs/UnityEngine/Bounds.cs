// Stand-in for the Unity engine's Bounds (UnityEngine): an axis-aligned box given by centre and size; not Unity's code.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;
    }
}
