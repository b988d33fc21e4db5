namespace IAP
{
    /// <summary>
    /// The store's items: one for each vehicle that is bought.
    /// </summary>
    public enum IAPItemID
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
}
