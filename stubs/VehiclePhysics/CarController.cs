// Stand-in for the vehicle physics package's car controller; not its code.
using UnityEngine;

public class CarController : MonoBehaviour
{
    /// <summary>
    /// The player's steering, -1 (left) to 1 (right); steering moves toward it at steerSpeed per
    /// second.
    /// </summary>
    public float steerInput;
    public float steering;
    /// <summary>
    /// -1 to 1; a negative throttle drives backwards.
    /// </summary>
    public float throttle;
    public float steerSpeed = 5f;
    /// <summary>
    /// Speed gained per second at full throttle.
    /// </summary>
    public float acceleration = 5f;

    void FixedUpdate()
    {
        steering = Mathf.MoveTowards(steering, steerInput, steerSpeed * Time.deltaTime);
        Rigidbody body = GetComponent<Rigidbody>();
        if (body != null)
        {
            body.velocity += transform.forward * (throttle * acceleration * Time.deltaTime);
        }
    }
}
