// Stand-in for the Unity engine's Camera (UnityEngine): renders nothing; only its enabled state (from Behaviour) matters here; not Unity's code.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }
}
