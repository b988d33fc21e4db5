/*
 * Pairs a relative camera position with a camera type. Both are set in the constructor and exposed
 * read-only. KeyC lists six view keys with explicit values 0 to 5.
 */
using ParkingGame.Cameras;

public class CameraTypes
{
    public enum KeyC
    {
        Back = 0, Outside = 1, Center = 2, Front = 3, Right = 4, Left = 5
    }

    RelativeCameraPosition currentPosition;
    CameraType currentType;

    public CameraTypes (RelativeCameraPosition a, CameraType b)
    {       
        this.currentPosition = a;
        this.currentType = b;
    }

    public CameraType Type
    {
        get
        {
            return currentType;
        }
    }

    public RelativeCameraPosition Position
    {
        get
        {
            return currentPosition;
        }
    }
}
