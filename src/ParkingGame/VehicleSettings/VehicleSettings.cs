/*
 * A vehicle's settings, which hold its chase camera's zoom and poses.
 */
namespace ParkingGame.VehicleSettings
{
    public class VehicleSettings
    {
        public VehicleCameraSettings CameraSettings = new VehicleCameraSettings();
    }
}
