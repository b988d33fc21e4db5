using UnityEngine;

/// <summary>
/// The vehicle's root: its motion as the game reads it, and its collisions handed to CrashHandling.
/// </summary>
public class Vehicle : MonoBehaviour
{
    /// <summary>
    /// Signed speed along the vehicle's forward axis; negative when reversing.
    /// </summary>
    public float DrivingDirection
    {
        get
        {
            Rigidbody body = GetComponent<Rigidbody>();
            return body != null ? Vector3.Dot(body.velocity, transform.forward) : 0f;
        }
    }

    /// <summary>
    /// Speed in any direction.
    /// </summary>
    public float Velocity
    {
        get
        {
            Rigidbody body = GetComponent<Rigidbody>();
            return body != null ? body.velocity.magnitude : 0f;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (CrashHandling.Instance != null)
        {
            CrashHandling.Instance.HandleCollision(this, collision);
        }
    }
}
