// Stand-in for the Unity engine's Collider (UnityEngine): the part passed with OnTriggerEnter/OnTriggerExit messages, which the start or a test sends in the host's place; no physics; not Unity's code.
namespace UnityEngine
{
    public class Collider : Component
    {
    }
}
