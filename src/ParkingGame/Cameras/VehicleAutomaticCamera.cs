/*
 * Switches the outside camera between its back and front positions as the vehicle's
 * DrivingDirection changes sign. This happens only while the outside camera is already at one of
 * those two positions.
 */
using UnityEngine;

namespace ParkingGame.Cameras
{
    public class VehicleAutomaticCamera : MonoBehaviour
    {
        private Vehicle vehicle;

        /// <summary>
        /// This is a dead zone around zero. DrivingDirection must go above 1.1 or below -1.1 before
        /// a switch, so small values near zero never make the view flip back and forth.
        /// </summary>
        private float switchBuffer = 1.1f;

        private void Awake()
        {
            vehicle = GetComponent<Vehicle>();
        }

        public void Update()
        {
            if (!vehicle)
                return;

            if (CameraSettingsManager.Instance.CurrentCamType == CameraType.Outside && (CameraSettingsManager.Instance.CurrentCameraPosition == RelativeCameraPosition.Back || CameraSettingsManager.Instance.CurrentCameraPosition == RelativeCameraPosition.Front))
            {
                // A forward value (> 1.1) selects Back, and a reverse value (< -1.1) selects
                // Front. Values in between keep the current position.
                if (vehicle.DrivingDirection > switchBuffer && CameraSettingsManager.Instance.CurrentCameraPosition != RelativeCameraPosition.Back)
                    CameraSettingsManager.Instance.SetOutsideCameraPosition(RelativeCameraPosition.Back);
                else if (vehicle.DrivingDirection < -switchBuffer && CameraSettingsManager.Instance.CurrentCameraPosition != RelativeCameraPosition.Front)
                    CameraSettingsManager.Instance.SetOutsideCameraPosition(RelativeCameraPosition.Front);
            }
        }
    }
}
