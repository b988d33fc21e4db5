// Stand-in for the vehicle physics package's drivetrain; not its code.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
    public float rpm = 800f;
    public float maxRPM = 6000f;
    public float idleRPM = 800f;
    /// <summary>
    /// How fast rpm follows the throttle, as a share of the gap closed per second.
    /// </summary>
    public float rpmResponse = 5f;

    void FixedUpdate()
    {
        CarController controller = GetComponent<CarController>();
        float throttle = controller != null ? Mathf.Abs(controller.throttle) : 0f;
        float target = Mathf.Max(idleRPM, throttle * maxRPM);
        rpm = Mathf.Lerp(rpm, target, Mathf.Clamp(rpmResponse * Time.deltaTime, 0f, 1f));
    }
}
