/*
 * Button that turns off the drag observer's camera when released and turns it back on when the
 * pause menu opens. Once initialization is done, the button stays visible only with a network
 * connection and when the remote CAN_DISABLE_GUI parameter is true.
 */
using UnityEngine;

[RequireComponent(typeof(ObserverCollider))]
public class DisableGuiCameraButton : MonoBehaviour
{
    ObserverCollider col;


    void OnDestroy()
    {
        if (col != null)
        {
            col.TouchUp -= Col_TouchUp;
        }

        if (MenuManager.Instance != null)
        {
            MenuManager.Instance.MenuOpen -= MenuManager_Instance_MenuOpen;
        }

    }

    void Start()
    {
        // Before initialization, the object's active state is left as it is.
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

        // Subscriptions are made even after the object was just deactivated above, since Start
        // runs to its end.
        col = GetComponent<ObserverCollider>();
        col.TouchUp += Col_TouchUp;
        MenuManager.Instance.MenuOpen += MenuManager_Instance_MenuOpen;
    }

    private void HandlePluginManagerIsReady()
    {
        gameObject.SetActive(PluginManagerUtil.GetRemoteParamBool("CAN_DISABLE_GUI", false));
    }

    //re-enable camera when the pause menu opens
    void MenuManager_Instance_MenuOpen(MenuWindow obj)
    {
        if(obj.name== "PauseMenu")
        {
            DragObserver.Instance.Cam.enabled = true;
        }
       
    }

    void Col_TouchUp(ObserverTouch touch)
    {
        DragObserver.Instance.Cam.enabled = false;
    }
}
