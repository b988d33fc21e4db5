// Stand-in for the Unity engine's Collision (UnityEngine): what the host sends with OnCollisionEnter; not Unity's code.
namespace UnityEngine
{
    public class Collision
    {
        public Vector3 relativeVelocity;

        public Collision(Vector3 relativeVelocity)
        {
            this.relativeVelocity = relativeVelocity;
        }
    }
}
