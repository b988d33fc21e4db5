// Stand-in for the vehicle physics package's wheel; not its code. The host's ground contact sets
// onGroundDown.
using UnityEngine;

public class Wheel : MonoBehaviour
{
    public bool onGroundDown;
}
