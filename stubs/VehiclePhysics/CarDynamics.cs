// Stand-in for the vehicle physics package's car dynamics; not its code.
using UnityEngine;

public class CarDynamics : MonoBehaviour
{
    /// <summary>
    /// True when the car has wheels and every one of them touches the ground.
    /// </summary>
    public bool AllWheelsOnGround()
    {
        Wheel[] wheels = GetComponentsInChildren<Wheel>();
        foreach (Wheel wheel in wheels)
        {
            if (!wheel.onGroundDown)
            {
                return false;
            }
        }
        return wheels.Length > 0;
    }
}
