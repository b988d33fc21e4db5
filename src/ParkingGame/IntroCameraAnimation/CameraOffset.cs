using UnityEngine;

namespace ParkingGame.IntroCameraAnimation
{
    /// <summary>
    /// An offset of the camera's target.
    /// </summary>
    public class CameraOffset
    {
        public Vector3 Position;
    }
}
