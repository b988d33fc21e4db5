// Stand-in for the vehicle physics package's axles; not its code.
using UnityEngine;

public class Axles : MonoBehaviour
{
    /// <summary>
    /// The car's wheels (this object and its children) that touch the ground.
    /// </summary>
    public int NumberOfWheelsOnGround()
    {
        int count = 0;
        foreach (Wheel wheel in GetComponentsInChildren<Wheel>())
        {
            if (wheel.onGroundDown)
            {
                count++;
            }
        }
        return count;
    }
}
