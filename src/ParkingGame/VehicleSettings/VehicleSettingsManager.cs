using UnityEngine;

namespace ParkingGame.VehicleSettings
{
    /// <summary>
    /// Holds the settings of the vehicle in the scene.
    /// </summary>
    public class VehicleSettingsManager : MonoBehaviour
    {
        public static VehicleSettingsManager Instance { get; private set; }

        public VehicleSettings CurrentVehicleSettings = new VehicleSettings();

        private void Awake()
        {
            Instance = this;
        }
    }
}
