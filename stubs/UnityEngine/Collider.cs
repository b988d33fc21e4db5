// Stand-in for the Unity engine's Collider (UnityEngine): the part the host passes with OnTriggerEnter/OnTriggerExit messages; no physics; not Unity's code.
namespace UnityEngine
{
    public class Collider : Component
    {
    }
}
