namespace ParkingGame.Cameras
{
    /// <summary>
    /// A point of the vehicle the chase camera can follow: the vehicle's child object of the same
    /// name.
    /// </summary>
    public enum CameraTarget
    {
        SensorCenter
    }
}
