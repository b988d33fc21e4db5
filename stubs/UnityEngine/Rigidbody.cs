// Stand-in for the Unity engine's Rigidbody (UnityEngine): velocities that move its transform each frame, with no gravity or collisions; not Unity's code.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float maxAngularVelocity = 7f;

        /// <summary>
        /// Changes angularVelocity (radians per second) at once by torque / mass * deltaTime, as
        /// Unity's default ForceMode.Force does (mass stands in for the inertia).
        /// </summary>
        public void AddTorque(Vector3 torque)
        {
            angularVelocity += torque / mass * Time.deltaTime;
        }

        /// <summary>
        /// The physics step of Host.Frame, after FixedUpdate: caps angularVelocity at
        /// maxAngularVelocity, then moves and turns the transform by the velocities.
        /// </summary>
        internal void Step(float deltaTime)
        {
            float spin = angularVelocity.magnitude;
            if (spin > maxAngularVelocity)
            {
                angularVelocity = angularVelocity * (maxAngularVelocity / spin);
                spin = maxAngularVelocity;
            }
            transform.position += velocity * deltaTime;
            if (spin > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(spin * deltaTime * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
            }
        }
    }
}
