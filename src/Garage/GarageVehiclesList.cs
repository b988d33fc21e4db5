using UnityEngine;

namespace Garage
{
    /// <summary>
    /// The garage's vehicles; CurrentGarageVehicle is the one on show, set by the garage scene.
    /// </summary>
    public class GarageVehiclesList : MonoBehaviour
    {
        public static GarageVehiclesList Instance { get; private set; }

        public GarageVehicle CurrentGarageVehicle;

        private void Awake()
        {
            Instance = this;
        }
    }
}
