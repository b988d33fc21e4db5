// Stand-in for the vehicle physics package's wheel; not its code. The start or a test sets
// onGroundDown in place of the host's ground contact.
using UnityEngine;

public class Wheel : MonoBehaviour
{
    public bool onGroundDown;
}
