using System.Collections.Generic;
using ParkingGame.Cameras;

namespace ParkingGame.VehicleSettings
{
    /// <summary>
    /// A vehicle's chase camera: the zoom range and the pose for each relative position.
    /// </summary>
    public class VehicleCameraSettings
    {
        public float OutsideMinDistance = 5.0f;
        public float OutsideMaxDistance = 100.0f;
        public List<OutsideCameraSetting> OutsideCameraPositions = new List<OutsideCameraSetting>();
    }
}
