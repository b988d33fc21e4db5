/// <summary>
/// A touch that an ObserverCollider reports.
/// </summary>
public class ObserverTouch
{
}
