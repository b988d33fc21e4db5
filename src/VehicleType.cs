public enum VehicleType
{
    Amphiuv,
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
