// Stand-in for the Unity engine's BoxCollider (UnityEngine): a box volume given by size and centre; not Unity's code.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }
}
