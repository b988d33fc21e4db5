using UnityEngine;

namespace ParkingGame.Gameplay
{
    /// <summary>
    /// The player's touch input, 0 to 1 for the pedals and -1 to 1 for the steering, handed each
    /// frame to the loaded vehicle's CarController.
    /// </summary>
    public class PlayerInput : MonoBehaviour
    {
        public static PlayerInput Instance { get; private set; }

        public float Throttle;
        public float Brakes;
        public float Steering;

        void Awake()
        {
            Instance = this;
        }

        void Update()
        {
            if (GameManager.Instance == null || GameManager.Instance.Vehicle == null)
            {
                return;
            }
            CarController controller = GameManager.Instance.Vehicle.GetComponent<CarController>();
            if (controller != null)
            {
                controller.steerInput = Steering;
                controller.throttle = Throttle - Brakes;
            }
        }
    }
}
