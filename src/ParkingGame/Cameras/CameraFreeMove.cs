using System;
using UnityEngine;

namespace ParkingGame.Cameras
{
    /// <summary>
    /// Turns the chase camera by the player's drag.
    /// </summary>
    public class CameraFreeMove : MonoBehaviour
    {
        public static CameraFreeMove Instance { get; private set; }

        public event Action CameraMoved;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Called by the touch input with the drag turned into degrees.
        /// </summary>
        public void Move(float yawDelta, float pitchDelta)
        {
            CarCameras carCamera = CameraSettingsManager.Instance != null ? CameraSettingsManager.Instance.CarCamera : null;
            if (carCamera == null)
            {
                return;
            }
            carCamera.yawAngle += yawDelta;
            carCamera.pitchAngle += pitchDelta;
            OnCameraMoved();
        }

        private void OnCameraMoved()
        {
            if (CameraMoved != null)
            {
                CameraMoved();
            }
        }
    }
}
