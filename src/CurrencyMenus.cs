/// <summary>
/// The vehicle menus; vehicleType is the vehicle the player picked there.
/// </summary>
public static class CurrencyMenus
{
    public enum VehicleType
    {
        FlatDeck,
        Sedan,
        Pickup,
        Cabover,
        Van,
        Lowboy,
        Flatbed,
        Dump,
        Bumper,
        BigRig
    }

    public static VehicleType vehicleType;
}
