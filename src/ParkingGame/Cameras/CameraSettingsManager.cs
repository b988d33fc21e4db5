using System;
using System.Linq;
using ParkingGame.Gameplay;
using ParkingGame.VehicleSettings;
using UnityEngine;

namespace ParkingGame.Cameras
{
    /// <summary>
    /// Holds the chase camera and the cabin camera, the current camera type and relative position,
    /// and applies the vehicle's outside camera settings.
    /// </summary>
    public class CameraSettingsManager : MonoBehaviour
    {
        public static CameraSettingsManager Instance { get; private set; }

        /// <summary>
        /// The cabin camera's object, set by the scene.
        /// </summary>
        public GameObject cabCamera;

        public bool BlockTopView;
        public bool isInLockedState;

        public CarCameras CarCamera { get; private set; }
        public CameraType CurrentCamType { get; private set; }
        public RelativeCameraPosition CurrentCameraPosition { get; private set; }

        public event Action<RelativeCameraPosition, CameraType> CameraPositionChanged;
        public event Action<CameraType> cameraTypeChange;

        public Camera CabCamera
        {
            get
            {
                return cabCamera != null ? cabCamera.GetComponent<Camera>() : null;
            }
        }

        private void Awake()
        {
            Instance = this;
            CurrentCamType = CameraType.Outside;
            CurrentCameraPosition = RelativeCameraPosition.Back;
            // GameManager may wake after this manager; then the subscription waits for it.
            if (GameManager.Instance != null)
            {
                SubscribeGameManager();
            }
            else
            {
                GameManager.InstanceInit += SubscribeGameManager;
            }
        }

        private void OnDestroy()
        {
            GameManager.InstanceInit -= SubscribeGameManager;
            if (GameManager.Instance != null)
            {
                GameManager.Instance.VehicleLoaded -= HandleVehicleLoaded;
            }
        }

        private void SubscribeGameManager()
        {
            GameManager.InstanceInit -= SubscribeGameManager;
            GameManager.Instance.VehicleLoaded += HandleVehicleLoaded;
        }

        private void HandleVehicleLoaded()
        {
            if (CarCamera != null)
            {
                CarCamera.target = SelectCameraTarget(CameraTarget.SensorCenter);
            }
        }

        public void RegisterCarCam(CarCameras carCamera)
        {
            CarCamera = carCamera;
        }

        /// <summary>
        /// The vehicle's descendant named after the target, else the vehicle's own transform; null
        /// when no vehicle is loaded.
        /// </summary>
        public Transform SelectCameraTarget(CameraTarget cameraTarget)
        {
            if (GameManager.Instance == null || GameManager.Instance.Vehicle == null)
            {
                return null;
            }
            Transform vehicleTransform = GameManager.Instance.Vehicle.transform;
            string targetName = cameraTarget.ToString();
            foreach (Transform child in vehicleTransform.GetComponentsInChildren<Transform>())
            {
                if (child != vehicleTransform && child.name == targetName)
                {
                    return child;
                }
            }
            return vehicleTransform;
        }

        /// <summary>
        /// Applies the vehicle's setting for the position (when it has one) to the chase camera's
        /// yaw, pitch and distance; the distance also becomes the obstacle check's preferred one,
        /// which would otherwise pull it back. CameraPositionChanged is raised only when the
        /// position changes.
        /// </summary>
        public void SetOutsideCameraPosition(RelativeCameraPosition position)
        {
            OutsideCameraSetting setting = null;
            if (VehicleSettingsManager.Instance != null)
            {
                setting = VehicleSettingsManager.Instance.CurrentVehicleSettings.CameraSettings.OutsideCameraPositions.FirstOrDefault(x => x.RelativePosition == position);
            }
            if (setting != null && CarCamera != null)
            {
                CarCamera.yawAngle = setting.YawAngle;
                CarCamera.pitchAngle = setting.PitchAngle;
                CarCamera.distance = setting.Distance;
                ObstaclesCheck obstaclesCheck = CarCamera.GetComponent<ObstaclesCheck>();
                if (obstaclesCheck != null)
                {
                    obstaclesCheck.preferedDistance = setting.Distance;
                }
            }
            SetCurrentCameraPosition(position);
        }

        /// <summary>
        /// Sets the position for the current camera type; only the outside camera has a pose to
        /// apply.
        /// </summary>
        public void SetCameraPosition(RelativeCameraPosition position)
        {
            if (CurrentCamType == CameraType.Outside)
            {
                SetOutsideCameraPosition(position);
                return;
            }
            SetCurrentCameraPosition(position);
        }

        private void SetCurrentCameraPosition(RelativeCameraPosition position)
        {
            if (CurrentCameraPosition == position)
            {
                return;
            }
            CurrentCameraPosition = position;
            OnCameraPositionChanged(position, CurrentCamType);
        }

        /// <summary>
        /// Enables the camera of the type and disables the other one.
        /// </summary>
        public void SetCameraType(CameraType cameraType)
        {
            CurrentCamType = cameraType;
            if (CarCamera != null && CarCamera.camera != null)
            {
                CarCamera.camera.enabled = cameraType == CameraType.Outside;
            }
            if (CabCamera != null)
            {
                CabCamera.enabled = cameraType == CameraType.Cabin;
            }
            OnCameraPositionChanged(CurrentCameraPosition, cameraType);
            OnCameraTypeChange(cameraType);
        }

        private void OnCameraPositionChanged(RelativeCameraPosition position, CameraType cameraType)
        {
            if (CameraPositionChanged != null)
            {
                CameraPositionChanged(position, cameraType);
            }
        }

        private void OnCameraTypeChange(CameraType cameraType)
        {
            if (cameraTypeChange != null)
            {
                cameraTypeChange(cameraType);
            }
        }
    }
}
