namespace ParkingGame.Cameras
{
    /// <summary>
    /// The sense of a camera move along an axis.
    /// </summary>
    public enum Direction
    {
        Plus,
        Minus
    }
}
