using ParkingGame.Gameplay;
using UnityEngine;

/// <summary>
/// A trigger volume that reacts only to colliders on the "Vehicle" layer and resets its state
/// when the game restarts or the trigger is destroyed.
/// </summary>
public abstract class VehicleActionTrigger : MonoBehaviour
{
    protected virtual void Awake()
    {
        // GameManager may wake after this trigger; then the subscription waits for it.
        if (GameManager.Instance != null)
        {
            SubscribeGameManager();
        }
        else
        {
            GameManager.InstanceInit += SubscribeGameManager;
        }
    }

    /// <summary>
    /// A trigger destroyed with the vehicle inside resets its state as on a restart.
    /// </summary>
    protected virtual void OnDestroy()
    {
        ResetTriggerState();
        GameManager.InstanceInit -= SubscribeGameManager;
        if (GameManager.Instance != null)
        {
            GameManager.Instance.GameRestart -= ResetTriggerState;
        }
    }

    private void SubscribeGameManager()
    {
        GameManager.InstanceInit -= SubscribeGameManager;
        GameManager.Instance.GameRestart += ResetTriggerState;
    }

    protected void OnTriggerEnter(Collider collider)
    {
        if (IsVehicle(collider))
        {
            VehicleEnteredTrigger(collider);
        }
    }

    protected void OnTriggerExit(Collider collider)
    {
        if (IsVehicle(collider))
        {
            VehicleExitedTrigger(collider);
        }
    }

    private static bool IsVehicle(Collider collider)
    {
        return collider.gameObject.layer == LayerMask.NameToLayer("Vehicle");
    }

    protected abstract void VehicleEnteredTrigger(Collider collider);
    protected abstract void VehicleExitedTrigger(Collider collider);
    protected abstract void ResetTriggerState();
}
