namespace Garage
{
    /// <summary>
    /// A vehicle on show in the garage.
    /// </summary>
    public class GarageVehicle
    {
        public VehicleType vehicleType;
    }
}
