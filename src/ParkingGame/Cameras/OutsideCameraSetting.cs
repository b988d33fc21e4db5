namespace ParkingGame.Cameras
{
    /// <summary>
    /// The chase camera's pose for one relative position of a vehicle.
    /// </summary>
    public class OutsideCameraSetting
    {
        public RelativeCameraPosition RelativePosition;
        public float YawAngle;
        public float PitchAngle;
        public float Distance;
    }
}
