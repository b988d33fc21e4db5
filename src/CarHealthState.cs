/// <summary>
/// Object state holding a car's health as a ValueChangeTracker of int.
/// </summary>
public class CarHealthState : IObjectState
{
    public ValueChangeTracker<int> healthValue;
}
