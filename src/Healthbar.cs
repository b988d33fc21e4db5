/*
 * Shows the loaded vehicle's health as a red bar and a green bar scaled along x. On each
 * VehicleLoaded both bars reset to full. The handler then subscribes to the vehicle's CarHealth,
 * or hides the graphics when damage is disabled. A health change sets the green bar at once. The
 * red bar follows at once, or trails it after animationDelay while animateBar is on and
 * GameStateRecorder is Recording. Start needs GameManager and GameStateRecorder instances.
 */
using System.Collections;
using UnityEngine;

public class Healthbar : MonoBehaviour
{
    public GameObject graphicsParent;
    public bool animateBar;
    public float animationSpeed;
    public float animationDelay;
    public Transform redBar;
    public Transform greenBar;

    private Vector3 barValue = Vector3.one;
    private CarHealth carHealth;

    private bool isRecorderRecording;

    /// <summary>
    /// Kept so that a new health change cancels the running trail before another one starts.
    /// </summary>
    private IEnumerator activeCoroutine;

    void Start()
    {
        ParkingGame.Gameplay.GameManager.Instance.VehicleLoaded += HandleVehicleLoaded;
        GameStateRecorder.Instance.StateChanged += HandleRecorderStateChanged;
    }

    void OnDestroy()
    {
        if (ParkingGame.Gameplay.GameManager.Instance != null)
        {
            ParkingGame.Gameplay.GameManager.Instance.VehicleLoaded -= HandleVehicleLoaded;
        }

        if (GameStateRecorder.Instance != null)
        {
            GameStateRecorder.Instance.StateChanged -= HandleRecorderStateChanged;
        }

        if (carHealth != null)
        {
            carHealth.VehicleHealthChanged -= HandleHealtChnaged;
        }
    }

    private void HandleRecorderStateChanged(GameStateRecorder.RecorderState state)
    {
        if (state == GameStateRecorder.RecorderState.Recording)
        {
            isRecorderRecording = true;
        }
        else
        {
            isRecorderRecording = false;
        }
    }

    private void HandleVehicleLoaded()
    {
        barValue = Vector3.one;

        redBar.localScale = barValue;
        greenBar.localScale = barValue;

        carHealth = ParkingGame.Gameplay.GameManager.Instance.Vehicle.gameObject.GetComponent<CarHealth>();

        if (carHealth == null)
        {
            return;
        }

        if (!CarHealth.isDamageEnabled)
        {
            graphicsParent.SetActive(false);
            carHealth.VehicleHealthChanged -= HandleHealtChnaged;
            return;
        }

        graphicsParent.SetActive(true);
        carHealth.VehicleHealthChanged += HandleHealtChnaged;
    }

    private void HandleHealtChnaged(int health)
    {
        barValue.x = carHealth.GetNormalizedHealt();

        if (activeCoroutine != null)
        {
            StopCoroutine(activeCoroutine);
            activeCoroutine = null;
        }

        if (animateBar && isRecorderRecording)
        {
            // Vector3 is a struct, so the coroutine gets its own copy of barValue to step.
            activeCoroutine = BarAnimation(barValue, animationDelay);
            StartCoroutine(activeCoroutine);
        }
        else
        {
            redBar.localScale = barValue;
        }

        greenBar.localScale = barValue;
    }

    private IEnumerator BarAnimation(Vector3 targetVector, float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSecondsRealtime(delay);
        }

        float targetValue = targetVector.x;

        // Starting from the red bar's current x lets an interrupted trail continue from where it
        // stopped.
        float localScaleX = redBar.localScale.x;
        targetVector.x = localScaleX;

        float sign = Mathf.Sign(targetValue - localScaleX);

        while (!Mathf.Approximately(targetValue, targetVector.x))
        {
            // Unscaled delta time keeps the trail moving even when the time scale is zero.
            targetVector.x += Time.unscaledDeltaTime * animationSpeed * sign;

            // Clamping stops overshoot. Going from 1.0 toward 0.6 at speed 0.5, each frame
            // subtracts 0.5 times the frame time and never goes below 0.6, where the loop ends.
            if (sign < 0)
            {
                targetVector.x = Mathf.Clamp(targetVector.x, targetValue, 1);
            }
            else
            {
                targetVector.x = Mathf.Clamp(targetVector.x, 0, targetValue);
            }

            redBar.localScale = targetVector;

            yield return new WaitForEndOfFrame();
        }
        activeCoroutine = null;
    }
}
