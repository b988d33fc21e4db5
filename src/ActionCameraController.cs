/*
 * Switches the view from whichever of the car or cab cameras is enabled to this object's camera.
 * While active, it keeps the camera aimed at the current vehicle. It switches back after five
 * seconds, or when a level reload, restart, crash result or recorder rewind arrives.
 * ActivateActionCam stores the camera it turned off in deactivatedCam, so DisactivateActionCam
 * re-enables that same one, and cam.enabled serves as the "action camera is active" flag that
 * every handler checks. Start subscribes to the manager events, OnDestroy unsubscribes, and
 * ActionCamTriggered and ActionCamDisabled announce each switch.
 */
using UnityEngine;
using ParkingGame.Cameras;
using ParkingGame.Gameplay;

public class ActionCameraController : MonoBehaviour
{
    public Camera cam;
    public Camera deactivatedCam;
    Vehicle car;
    public float minSpeedForActionCamTrigger;
    float activationTime;
    float maxActiveDuration;

    /// <summary>
    /// Lazily found singleton: the first access searches the scene and caches the result, and it
    /// stays null if no such component exists.
    /// </summary>
    static ActionCameraController instance;
    public static ActionCameraController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(ActionCameraController)) as ActionCameraController;
            }

            return instance;
        }
    }
    
    
    void Start()
    {
        cam = gameObject.GetComponent<Camera>();
        // Defaults to the car camera, so a deactivation before any activation re-enables the car
        // camera.
        deactivatedCam = CameraSettingsManager.Instance.CarCamera.camera;
        HandleLevelReload();
        // These assignments override inspector values. A minimum speed of 0 means the trigger
        // fires for any vehicle whose velocity is above zero.
        maxActiveDuration = 5f;
        minSpeedForActionCamTrigger = 0f;
        if (GameManager.Instance)
        {
            GameManager.Instance.LevelLoaded += HandleLevelReload;
            GameManager.Instance.GameRestart += HandleLevelReload;
        }
        if (CrashHandling.Instance)
        {
            CrashHandling.Instance.ShouldGameEnd += HandleShouldGameEnd;
        }
        // Subscribes only while recording is enabled; the unconditional unsubscribe in OnDestroy
        // is harmless when this never ran.
        if (GameStateRecorder.Instance != null && GameStateRecorder.Instance.RecordingEnabled)
        {
            GameStateRecorder.Instance.StateChanged += HandleStateChanged;
        }
    }

    void HandleStateChanged(GameStateRecorder.RecorderState obj)
    {
        if (obj == GameStateRecorder.RecorderState.Rewinding && cam.enabled)
        {
            DisactivateActionCam(true);
        }
    }

    void HandleShouldGameEnd(CrashHandling.CrashHandlingResult result)
    {
        if (cam.enabled)
        {
            DisactivateActionCam(result == CrashHandling.CrashHandlingResult.EndGame);
        }
    }

    void Update()
    {
        if (cam.enabled)
        {

            if (car)
            {
                transform.LookAt(car.gameObject.transform.position);
            }

            // Example: activated at time 12.0, the check first passes at any frame after 17.0 and
            // hands the view back.
            if (Time.time - activationTime > maxActiveDuration)
            {
                DisactivateActionCam(false);
            }

        }

    }

    public void ActivateActionCam()
    {
        // When both cameras are enabled, the cab camera wins because it is checked second. When
        // neither is, the previously stored camera is kept.
        if (CameraSettingsManager.Instance.CarCamera.camera.enabled)
        {
            deactivatedCam = CameraSettingsManager.Instance.CarCamera.camera;
        }
        if (CameraSettingsManager.Instance.CabCamera.GetComponent<Camera>().enabled)
        {
            deactivatedCam = CameraSettingsManager.Instance.CabCamera.GetComponent<Camera>();
        }


        deactivatedCam.enabled = false;
        cam.enabled = true;
        activationTime = Time.time;
        OnActionCamTriggered();
    }

    public void DisactivateActionCam(bool gameEnded)
    {
        deactivatedCam.enabled = true;
        cam.enabled = false;
        OnActionCamDisabled();
    }

    public void ResetTimeScale()
    {
    }

    public void HandleLevelReload()
    {
        // Refreshes the followed vehicle, since a reload or restart can replace it.
        car = GameManager.Instance.Vehicle;
        if (cam.enabled)
        {
            DisactivateActionCam(false);
        }
        
    }

    void OnDestroy()
    {
        if(GameManager.Instance)
        {
            GameManager.Instance.LevelLoaded -= HandleLevelReload;
            GameManager.Instance.GameRestart -= HandleLevelReload;
        }

        if (CrashHandling.Instance)
        {
            CrashHandling.Instance.ShouldGameEnd -= HandleShouldGameEnd;
        }

        if (GameStateRecorder.Instance != null)
        {
            GameStateRecorder.Instance.StateChanged -= HandleStateChanged;
        }
    }

    public event System.Action ActionCamTriggered;
    void OnActionCamTriggered( )
    {
        if (ActionCamTriggered != null)
        {
            ActionCamTriggered();
        }
    }

    public event System.Action ActionCamDisabled;
    void OnActionCamDisabled()
    {
        if (ActionCamDisabled != null)
        {
            ActionCamDisabled();
        }
    }
}
