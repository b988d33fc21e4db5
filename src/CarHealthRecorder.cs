/*
 * Records a car's health for game-state rewind. It registers with GameStateRecorder once that
 * singleton exists, then listens to CarHealth and writes a timestamped entry only on frames after
 * health changed. SetFrame replays recorded values during rewind. StopRewind lifts health to a
 * remotely set fraction of the maximum if it ended below it. InitObject must run before recording,
 * because it creates the state and its tracker.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarHealthRecorder : MonoBehaviour, IObjectStateRecorder
{
    private CarHealthState healthState;
    private CarHealth carHealth;
    /// <summary>
    /// A fraction of maxHealth, default 0.5.
    /// </summary>
    private float percentageHealthThreshold;

    public IObjectState ObjectState
    {
        get
        {
            return healthState;
        }
    }

    public float BufferLengthSeconds { get; private set; }

    private bool healtChanged;

    private void Awake()
    {
        if (GameStateRecorder.Instance != null)
        {
            Init();
        }
        else
        {
            // Polls once per frame end until the recorder singleton exists, then initializes.
            StartCoroutine("WaitForGameStateRecorder");
        }
    }

    System.Collections.IEnumerator WaitForGameStateRecorder()
    {
        while (GameStateRecorder.Instance == null)
        {
            yield return new WaitForEndOfFrame();
        }
        Init();
    }

    private void Init()
    {
        carHealth = gameObject.GetComponent<CarHealth>();
        percentageHealthThreshold = PluginManagerUtil.GetRemoteParameterFloat(RemoteParamName.CAR_PERCENTAGE_HEALTH_THRESHOLD_AFTER_REWIND, 0.5f);
        if (carHealth != null)
        {
            carHealth.CarHealthInitialized += HandleCarHealthInit;
            carHealth.VehicleHealthChanged += HandleHealthChanged;
        }

        GameStateRecorder.Instance.RegisterRecorder(this);
    }

    void OnDestroy()
    {
        if (GameStateRecorder.Instance != null)
        {
            GameStateRecorder.Instance.DeregisterRecorder(this);
        }
        if (carHealth != null)
        {
            carHealth.CarHealthInitialized -= HandleCarHealthInit;
            carHealth.VehicleHealthChanged -= HandleHealthChanged;
        }
    }

    private void HandleHealthChanged(int hp)
    {
        healtChanged = true;
    }

    private void HandleCarHealthInit()
    {
        // Logs maxHealth at time 0, then Reset trims the tracker with RemoveToTime(0).
        healthState.healthValue.AddChange(0, carHealth.maxHealth);
        Reset();
    }

    public void InitObject(float bufferLengthSeconds)
    {
        BufferLengthSeconds = bufferLengthSeconds;
        healthState = new CarHealthState();
        if (carHealth != null)
        {
            healthState.healthValue = new ValueChangeTracker<int>(carHealth.maxHealth);
        }
        else
        {
            healthState.healthValue = new ValueChangeTracker<int>(0);
        }
    }

    public void StartRewind(float time)
    {
        // Forced true so a frame is written at rewind start even without a health change.
        healtChanged = true;
        RecordFrame(time);
    }

    public void StopRewind(float time)
    {
        // Example: maxHealth 100 and threshold 0.5; health 30 (0.3) is raised to 50, and that
        // value is recorded.
        if (carHealth.GetNormalizedHealt() < percentageHealthThreshold)
        {
            carHealth.Health = (int)(carHealth.maxHealth * percentageHealthThreshold);
        }
        healtChanged = true;
        RecordFrame(time);
    }

    public void RecordFrame(float time)
    {
        if (healtChanged)
        {
            healthState.healthValue.AddChange(time, carHealth.Health);
            healtChanged = false;
        }
    }

    public void SetFrame(float time)
    {
        // Assigning Health raises VehicleHealthChanged, which sets healtChanged. Clearing the flag
        // afterward keeps replayed values from being re-recorded.
        carHealth.Health = healthState.healthValue.GetValue(time);
        healtChanged = false;
    }

    public void Reset()
    {
        healtChanged = false;
        // Guards against Reset running before InitObject has created the state.
        if (healthState != null)
        {
            healthState.healthValue.RemoveToTime(0);
        }
    }
}
