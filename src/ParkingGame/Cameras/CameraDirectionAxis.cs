/*
 * The six signed axes for a camera direction, plus none.
 */
namespace ParkingGame.Cameras
{
    public enum CameraDirectionAxis
    {
        Plus_X_Axis,
        Plus_Y_Axis,
        Plus_Z_Axis,
        Minus_X_Axis,
        Minus_Y_Axis,
        Minus_Z_Axis,
        none
    }
}
