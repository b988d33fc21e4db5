/*
 * The chase camera's two views: outside the vehicle, or from its cabin.
 */
namespace ParkingGame.Cameras
{
    public enum CameraType
    {
        Outside,
        Cabin
    }
}
