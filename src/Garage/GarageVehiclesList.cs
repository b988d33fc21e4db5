using UnityEngine;

namespace Garage
{
    /// <summary>
    /// The garage's vehicles; the garage menu sets CurrentGarageVehicle to the one the player
    /// chose.
    /// </summary>
    public class GarageVehiclesList : MonoBehaviour
    {
        public static GarageVehiclesList Instance { get; private set; }

        public GarageVehicle CurrentGarageVehicle { get; set; }

        private void Awake()
        {
            Instance = this;
        }
    }
}
