/*
 * Activates or deactivates its own GameObject depending on the car camera type. It is active when
 * the current type equals cameraType and stateWithCamera is true, or when the types differ and
 * stateWithCamera is false. Subscription to CameraSettingsManager's position-change event waits
 * until GameManager exists, using InstanceInit if needed. OnEnable reapplies the current type, and
 * OnDestroy removes both subscriptions.
 */
using ParkingGame.Gameplay;
using UnityEngine;

namespace ParkingGame.Cameras
{
    public class ShowElementWithCameraType : MonoBehaviour
    {
        public CameraType cameraType;
        public bool stateWithCamera = true;

        /// <summary>
        /// -1 matches no CameraType, so the first SetState call always applies a state.
        /// </summary>
        private CameraType lastCameraType = (CameraType)(-1);

        protected virtual void Awake()
        {
            if (GameManager.Instance != null)
                Init();
            else GameManager.InstanceInit += Init;
        }

        private void HandleCameraPositionChanged(RelativeCameraPosition arg1, CameraType arg2)
        {
            SetState(arg2);
        }

        protected void OnEnable()
        {
            if (CameraSettingsManager.Instance != null)
                SetState(CameraSettingsManager.Instance.CurrentCamType);
        }

        protected virtual void OnDestroy()
        {
            if (CameraSettingsManager.Instance != null)
                CameraSettingsManager.Instance.CameraPositionChanged -= HandleCameraPositionChanged;
            GameManager.InstanceInit -= Init;
        }

        private void Init()
        {
            // Init is used as a one-shot handler, so it removes itself before anything else.
            GameManager.InstanceInit -= Init;
            if (CameraSettingsManager.Instance == null)
                return;
            CameraSettingsManager.Instance.CameraPositionChanged += HandleCameraPositionChanged;
            SetState(CameraSettingsManager.Instance.CurrentCamType);
        }

        protected void SetState(CameraType newCameraType)
        {
            // Repeated events with an unchanged type cause no SetActive calls.
            if (newCameraType == lastCameraType)
                return;
            if (cameraType == newCameraType)
                gameObject.SetActive(stateWithCamera);
            else gameObject.SetActive(!stateWithCamera);
            lastCameraType = newCameraType;
        }
    }
}
