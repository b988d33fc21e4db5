/*
 * Switches the car camera to cameraModeInside while the vehicle is inside one of these triggers.
 * When the last active trigger is left, it restores the mode that was in use before the first one
 * was entered.
 */
using ParkingGame.Cameras;
using UnityEngine;

public class VehicleCameraModeTrigger : VehicleActionTrigger
{
    public CarCameras.CameraMode cameraModeInside = CarCameras.CameraMode.TargetRelative;

    /// <summary>
    /// This count is shared by all triggers, so with overlapping triggers the default mode comes
    /// back only when the count returns to 0.
    /// </summary>
    private static int activeTriggersCount;
    /// <summary>
    /// -1 matches no CameraMode and marks that no default is saved.
    /// </summary>
    private static CarCameras.CameraMode cameraModeDefault = (CarCameras.CameraMode)(-1);

    private bool isActive;

    protected override void VehicleEnteredTrigger(Collider collider)
    {
        if (CameraSettingsManager.Instance == null || CameraSettingsManager.Instance.CarCamera == null)
            return;
        // The default is captured while no trigger is active and none is saved, so a trigger mode
        // left on by a reset is never saved as the default.
        if (cameraModeDefault == (CarCameras.CameraMode)(-1) && activeTriggersCount == 0)
            cameraModeDefault = CameraSettingsManager.Instance.CarCamera.cameraMode;
        CameraSettingsManager.Instance.CarCamera.cameraMode = cameraModeInside;
        ++activeTriggersCount;
        isActive = true;
    }
 
    protected override void VehicleExitedTrigger(Collider collider)
    {
        if (CameraSettingsManager.Instance == null || CameraSettingsManager.Instance.CarCamera == null)
            return;
        --activeTriggersCount;
        // Only the last exit restores the saved default and clears it for the next entry.
        if (activeTriggersCount == 0)
        {
            CameraSettingsManager.Instance.CarCamera.cameraMode = cameraModeDefault;
            cameraModeDefault = (CarCameras.CameraMode)(-1);
        }
        isActive = false;
    }

    /// <summary>
    /// A reset lowers the shared count for an active trigger but leaves the camera mode and the
    /// saved default as they are.
    /// </summary>
    protected override void ResetTriggerState()
    {
        if (isActive)
            --activeTriggersCount;
        isActive = false;
    }
}
