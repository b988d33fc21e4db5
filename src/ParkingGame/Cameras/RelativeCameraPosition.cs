/*
 * Which side of the vehicle an OutsideCameraSetting pose is for.
 */
namespace ParkingGame.Cameras
{
    public enum RelativeCameraPosition
    {
        Back,
        Front
    }
}
