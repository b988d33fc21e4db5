/*
 * Toggle button that detaches the car camera from its target by pointing it at a separate
 * transform frozen at the target's current pose. The next press reattaches the camera to the
 * remembered target. isConnected and CameraSettingsManager.isInLockedState track the state. Init
 * runs from Awake only after initialization with a network connection; it subscribes to the
 * button, restart and recorder events and creates the frozen transform.
 */
using UnityEngine;
using ParkingGame.Cameras;
using ParkingGame.Gameplay;

public class DisconnectCameraTargetCommand : MonoBehaviour
{
    public Button button;
    float lastTime;
    private bool isConnected = true;
    Vector3 tmpPosition;
    Transform tmpTransform;
    Transform lastTarget;
    void Awake()
    {
        if (ApplicationInitialization.IsInitialized)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                HandlePluginManagerIsReady();
                Init();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }


    }

    void Init()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.GameRestart += HandleGameRestarted;
        }
        if (button == null)
        {
            button = GetComponent<Button>();
        }
        button.ButtonUp += HandleButtonUp;
        GameStateRecorder.Instance.StateChanged += OnStateChange;
        // Creates a new scene object named TMPDisconnectTarget each time Init runs.
        tmpTransform = new GameObject("TMPDisconnectTarget").transform;

        
    }

    void HandleGameRestarted()
    {
        isConnected = true;
        // Resets the flag and the button's look, but leaves the camera target as it is.
        button.buttonState = Button.ButtonState.Up;
    }

    void OnStateChange(GameStateRecorder.RecorderState state)
    {
        if(state == GameStateRecorder.RecorderState.Recording)
        {
            // Reattaches only when the camera is currently on the frozen transform, so a connected
            // camera is left untouched.
            if(CameraSettingsManager.Instance.CarCamera.target == tmpTransform)
            {
                CameraSettingsManager.Instance.CarCamera.target = lastTarget;
                isConnected = true;
                button.buttonState = Button.ButtonState.Up;
            }
        }
    }

    private void HandlePluginManagerIsReady()
    {
        gameObject.SetActive(PluginManagerUtil.GetRemoteParamBool("CAN_DISABLE_GUI", false));
    }


    void HandleButtonUp(Button obj)
    {
        isConnected = !isConnected;
        CameraSettingsManager.Instance.isInLockedState = !isConnected;
        // Skipping the frozen transform keeps lastTarget on the real target; otherwise
        // reconnecting would leave the camera on the frozen copy.
        if (CameraSettingsManager.Instance.CarCamera.target != tmpTransform)
        {
            lastTarget = CameraSettingsManager.Instance.CarCamera.target;
        }
        DisablePosition();
    }

    void DisablePosition()
    {

        // Copies the current pose on every press. On disconnect this freezes the view exactly
        // where the target was.
        tmpTransform.position = CameraSettingsManager.Instance.CarCamera.target.position;
        tmpTransform.rotation = CameraSettingsManager.Instance.CarCamera.target.rotation;

        if (!isConnected)
        {
            CameraSettingsManager.Instance.CarCamera.target = tmpTransform;
        }
        else
        {

            CameraSettingsManager.Instance.CarCamera.target = lastTarget;
        }

    }


}
