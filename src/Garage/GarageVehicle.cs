namespace Garage
{
    /// <summary>
    /// A vehicle on show in the garage.
    /// </summary>
    [System.Serializable]
    public class GarageVehicle
    {
        public VehicleType vehicleType;
    }
}
