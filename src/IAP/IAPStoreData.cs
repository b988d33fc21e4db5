/*
 * Maps ten vehicle types each to the store item of the same name.
 */
using System.Collections.Generic;

namespace IAP
{
    /// <summary>
    /// A vehicle type with no entry, read through the indexer, throws KeyNotFoundException, so
    /// TryGetValue tells free vehicles apart.
    /// </summary>
    public static class IAPStoreData
    {
        /// <summary>
        /// The item that unlocks each vehicle; Amphiuv is free and has none.
        /// </summary>
        public static readonly Dictionary<VehicleType, IAPItemID> vehiclesToIAPsMap = new Dictionary<VehicleType, IAPItemID>()
        {
            {VehicleType.FlatDeck, IAPItemID.FlatDeck},
            {VehicleType.Sedan, IAPItemID.Sedan},
            {VehicleType.Pickup, IAPItemID.Pickup},
            {VehicleType.Cabover, IAPItemID.Cabover},
            {VehicleType.Van, IAPItemID.Van},
            {VehicleType.Lowboy, IAPItemID.Lowboy},
            {VehicleType.Flatbed, IAPItemID.Flatbed},
            {VehicleType.Dump, IAPItemID.Dump},
            {VehicleType.Bumper, IAPItemID.Bumper},
            {VehicleType.BigRig, IAPItemID.BigRig}
        };
    }
}
