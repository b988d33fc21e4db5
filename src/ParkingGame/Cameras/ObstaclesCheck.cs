using UnityEngine;

namespace ParkingGame.Cameras
{
    /// <summary>
    /// Keeps the chase camera on its object at the preferred distance while enabled. With no
    /// physics there are no obstacles to pull the camera in.
    /// </summary>
    public class ObstaclesCheck : MonoBehaviour
    {
        public float preferedDistance = 10.0f;

        private CarCameras carCamera;

        private void Awake()
        {
            carCamera = GetComponent<CarCameras>();
        }

        private void Update()
        {
            if (carCamera != null)
            {
                carCamera.distance = preferedDistance;
            }
        }
    }
}
