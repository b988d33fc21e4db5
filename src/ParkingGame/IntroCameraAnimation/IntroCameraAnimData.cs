namespace ParkingGame.IntroCameraAnimation
{
    /// <summary>
    /// One intro sweep: for each animated axis its start value and speed (progress per second).
    /// </summary>
    public class IntroCameraAnimData
    {
        public string name;

        public bool yawAnimEnable;
        public float yawSpeed;
        public float yawAngleStart;

        public bool pitchAnimEnable;
        public float pitchSpeed;
        public float pitchAngleStart;

        public bool distanceAnimEnable;
        public float distanceSpeed;
        public float distanceStart;

        public bool targetOffsetAnimEnable;
        public float targetOffsetSpeed;
        public CameraOffset targetOffsetStart = new CameraOffset();

        /// <summary>
        /// A copy that shares nothing with this one, the offset included.
        /// </summary>
        public IntroCameraAnimData Clone()
        {
            IntroCameraAnimData copy = (IntroCameraAnimData)MemberwiseClone();
            copy.targetOffsetStart = new CameraOffset();
            copy.targetOffsetStart.Position = targetOffsetStart.Position;
            return copy;
        }
    }
}
