/// <summary>
/// Marker for the saved state of an object that a recorder rewinds.
/// </summary>
public interface IObjectState
{
}
