using ParkingGame.IntroCameraAnimation;

namespace ParkingGame.Levels
{
    /// <summary>
    /// The level's own data: its intro camera animation and the start values that override it.
    /// </summary>
    public class LevelData
    {
        public bool EnableIntroCameraAnim;
        public string LastSelectedIntroCameraAnimation = string.Empty;
        public bool EnableOverwriteCameraAnimData;
        public float YawAngleStart;
        public float PitchAngleStart;
        public float DistanceStart;
        public CameraOffset TargetOffsetStart = new CameraOffset();
    }
}
