/*
 * While its button is held, moves the car camera's target 0.05 local units per frame along the
 * configured axis. For the none axis, it places the target at the vehicle instead. Button down
 * sets running and starts MoveCoroutine, and button up or cancel clears running and stops it.
 * After initialization, the button is visible only with a network connection and the
 * CAN_DISABLE_GUI remote parameter.
 */
using System.Collections;
using ParkingGame.Cameras;

using UnityEngine;


public class MoveCameraTargetCommand : MonoBehaviour
{

	public Button button;
	public Direction direction;
    public CameraDirectionAxis ButtonAxis;
    public float moveSpeed;
    public bool running;

	float lastTime;

	Vector3 tmpPosition;
	Vector3 tmp;

    void Awake()
    {
        if (ApplicationInitialization.IsInitialized)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                HandlePluginManagerIsReady();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        // Subscriptions are made even when the object was deactivated above.
        if (button == null)
        {
            button = GetComponent<Button>();
        }

        button.ButtonUp += HandleButtonUp;
        button.ButtonDown += HandleButtonDown;
        // A cancelled press stops movement in the same way as a release.
        button.ButtonCancel += HandleButtonUp;
    }

    void handleGameRestarted()
    {
        StopCoroutine("MoveCoroutine");
    }

    private void HandlePluginManagerIsReady()
    {
        gameObject.SetActive(PluginManagerUtil.GetRemoteParamBool("CAN_DISABLE_GUI", false));
    }

   

    void HandleButtonUp(Button obj)
    {
        running = false;
        StopCoroutine("MoveCoroutine");
    }

    void HandleButtonDown(Button obj)
    {
        running = true;
        // Starting by name lets HandleButtonUp stop it by the same name.
        StartCoroutine("MoveCoroutine");
    }

    IEnumerator MoveCoroutine()
    {
        // Clearing running ends the loop at its next check, even without StopCoroutine.
        while (running)
        {
            PosOffset(ButtonAxis);
            // One step per frame ties the speed to the frame rate. At 60 frames per second, the
            // target moves 3 units per second.
            yield return null;
        }
    }

    public void PosOffset(CameraDirectionAxis axis)
    {
        switch (axis)
        {
            case CameraDirectionAxis.Plus_X_Axis:
                // Local position is relative to the target's parent, so each step follows the
                // parent's axes.
                tmpPosition = CameraSettingsManager.Instance.CarCamera.target.localPosition;
                tmpPosition = new Vector3(tmpPosition.x + 0.05f, tmpPosition.y, tmpPosition.z);
                CameraSettingsManager.Instance.CarCamera.target.localPosition = tmpPosition;
                break;
            case CameraDirectionAxis.Plus_Y_Axis:
                tmpPosition = CameraSettingsManager.Instance.CarCamera.target.localPosition;
                tmpPosition = new Vector3(tmpPosition.x, tmpPosition.y + 0.05f, tmpPosition.z);
                CameraSettingsManager.Instance.CarCamera.target.localPosition = tmpPosition;
                break;
            case CameraDirectionAxis.Plus_Z_Axis:
                tmpPosition = CameraSettingsManager.Instance.CarCamera.target.localPosition;
                tmpPosition = new Vector3(tmpPosition.x, tmpPosition.y, tmpPosition.z + 0.05f);
                CameraSettingsManager.Instance.CarCamera.target.localPosition = tmpPosition;
                break;
            case CameraDirectionAxis.Minus_X_Axis:
                tmpPosition = CameraSettingsManager.Instance.CarCamera.target.localPosition;
                tmpPosition = new Vector3(tmpPosition.x - 0.05f, tmpPosition.y, tmpPosition.z);
                CameraSettingsManager.Instance.CarCamera.target.localPosition = tmpPosition;
                break;
            case CameraDirectionAxis.Minus_Y_Axis:
                tmpPosition = CameraSettingsManager.Instance.CarCamera.target.localPosition;
                tmpPosition = new Vector3(tmpPosition.x, tmpPosition.y - 0.05f, tmpPosition.z);
                CameraSettingsManager.Instance.CarCamera.target.localPosition = tmpPosition;
                break;
            case CameraDirectionAxis.Minus_Z_Axis:
                tmpPosition = CameraSettingsManager.Instance.CarCamera.target.localPosition;
                tmpPosition = new Vector3(tmpPosition.x, tmpPosition.y, tmpPosition.z - 0.05f);
                CameraSettingsManager.Instance.CarCamera.target.localPosition = tmpPosition;
                break;
            case CameraDirectionAxis.none:
                // Unlike the other cases, this sets the world position, placing the target at the
                // vehicle's position.
                CameraSettingsManager.Instance.CarCamera.target.position = ParkingGame.Gameplay.GameManager.Instance.Vehicle.transform.position;
                break;
        }
    }


}
