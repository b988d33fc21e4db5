// Stand-in for the vehicle physics package's gear stick (only its type is used); not its code.
using UnityEngine;

public class GearStick : MonoBehaviour
{
}
