/*
 * Drives the free-roam button. Awake resets the level settings to level01 in Template mode. The
 * lock state is worked out at Start and after each successful in-app purchase. A
 * FORCE_FREEROAM_UNLOCK remote flag unlocks it; otherwise enough unlocked vehicles do, and the
 * shortfall is shown in remainingCount. Pressing the unlocked button loads the game scene as
 * FreeRoam in Sandbox mode for the current garage vehicle, if that vehicle is usable.
 */
using UnityEngine;
using ParkingGame;
using ParkingGame.Audio;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using IAP;
using UnityEngine.Advertisements;

[RequireComponent(typeof(Button))]
public class PlayFreeRoam : MonoBehaviour
{

    private Button button;

    public GameObject stateUnlocked;
    public GameObject stateLocked;

    public Label remainingCount;

    private bool isLocked = true;

    private void Awake()
    {
        // These defaults are set on Awake and are replaced only when a free-roam launch goes
        // ahead.
        Settings.GameSettings.Instance.levelSettings.LevelName = "level01";
        Settings.GameSettings.Instance.levelSettings.GameMode = GameMode.Template;
        Settings.GameSettings.Instance.levelSettings.GameDifficulty = GameDifficulty.Normal;
    }

	void Start ()
    {
        CheckVehiclesAndSetState();

        button = GetComponent<Button>();
        button.ButtonUp += LaunchFreeRoam;

        StoreManager.Instance.InAppPurchuaseSuccess += HandleInAppPurchaseSuccess;
    }

    void OnDestroy()
    {
        if (button)
        {
            button.ButtonUp -= LaunchFreeRoam;
        }

        if (StoreManager.Instance != null)
        {
            StoreManager.Instance.InAppPurchuaseSuccess -= HandleInAppPurchaseSuccess;
        }
    }

    private void HandleInAppPurchaseSuccess(string iap)
    {
        CheckVehiclesAndSetState();
    }

    private void CheckVehiclesAndSetState()
    {
        bool forceUnlock = PluginManagerUtil.GetRemoteParamBool(RemoteParamName.FORCE_FREEROAM_UNLOCK, false);

        if (!forceUnlock)
        {
            // The threshold comes from a remote parameter and defaults to 5.
            int vehiclesToUnlock = PluginManagerUtil.GetRemoteParameterInt(RemoteParamName.VEHICLE_COUNT_TO_UNLOCK_FREEROAM, 5);

            int vehiclesUnlocked = UnlockedVehicleCount();

            if (vehiclesUnlocked >= vehiclesToUnlock)
            {
                SetState(true);
            }
            else
            {
                SetState(false);
                if (remainingCount != null)
                {
                    // For example, a threshold of 5 with 3 unlocked vehicles shows 2.
                    remainingCount.Text = (vehiclesToUnlock - vehiclesUnlocked).ToString();
                }
            }
        }
        else
        {
            SetState(true);
        }
    }

    private int UnlockedVehicleCount()
    {
        IAPItemID unused;
        int count = 0;
        // Checks the VehicleType values cast from 0 through 13.
        for (int i = 0; i < 14; i++)
        {
            if (CheckVehcileUnlocked((VehicleType)i,out unused))
            {
                count++;
            }
        }

        return count;
    }


    private bool CheckVehcileUnlocked(VehicleType v)
    {
        IAPItemID unused;
        return CheckVehcileUnlocked(v, out unused);
    }

    private bool CheckVehcileUnlocked(VehicleType v, out IAPItemID iap)
    {
        // A type missing from vehiclesToIAPsMap counts as locked; otherwise the store's purchase
        // check on its item or its dependencies decides.
        if (IAPStoreData.vehiclesToIAPsMap.TryGetValue(v, out iap))
        {
            if (StoreManager.Instance.ItemOrDependenciesPurchaseCheck(iap))
            {
                return true;
            }
        }

        return false;
    }

    private void SetState(bool state)
    {
        // isLocked mirrors the shown state and gates LaunchFreeRoam.
        isLocked = !state;
        stateLocked.SetActive(!state);
        stateUnlocked.SetActive(state);
    }

    private void LaunchFreeRoam(Button b)
    {
        if (!isLocked)
        {
            VehicleType vehicle = Garage.GarageVehiclesList.Instance.CurrentGarageVehicle.vehicleType;
            // Amphiuv launches without a purchase check; any other vehicle needs its item
            // unlocked, or the press does nothing.
            if (vehicle == VehicleType.Amphiuv || CheckVehcileUnlocked(vehicle))
            {
                Settings.GameSettings.Instance.levelSettings.LevelName = "FreeRoam";
                Settings.GameSettings.Instance.levelSettings.GameMode = GameMode.Sandbox;
                Settings.GameSettings.Instance.levelSettings.GameDifficulty = GameDifficulty.Normal;
                Settings.GameSettings.Instance.levelSettings.VehicleType = Garage.GarageVehiclesList.Instance.CurrentGarageVehicle.vehicleType;
                LevelLoader.LoadLevel(UnitySceneManager.GameSceneName);
            }
        }
    }
}
