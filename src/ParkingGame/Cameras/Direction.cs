/*
 * Declares an enum named Direction that lists no named values.
 */
namespace ParkingGame.Cameras
{
    public enum Direction
    {
    }
}
