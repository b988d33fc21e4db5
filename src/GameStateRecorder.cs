using System;
using System.Collections.Generic;
using UnityEngine;
using ParkingGame.Gameplay;

/// <summary>
/// Records the registered objects every frame once the game has started, on its own clock that
/// starts at 0 with the level, and plays them back in reverse during a rewind. A restart clears
/// the recordings and the clock.
/// </summary>
public class GameStateRecorder : MonoBehaviour
{
    public enum RecorderState
    {
        Stopped,
        Recording,
        Rewinding
    }

    public static GameStateRecorder Instance { get; private set; }

    public bool RecordingEnabled = true;
    public float bufferLengthSeconds = 30f;
    /// <summary>
    /// Recorded seconds played back per second of a rewind.
    /// </summary>
    public float rewindSpeed = 2f;

    public RecorderState State { get; private set; }

    public event Action<RecorderState> StateChanged;

    private readonly List<IObjectStateRecorder> recorders = new List<IObjectStateRecorder>();
    private float recordTime;
    private float rewindLimit;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.GameStarted += HandleGameStarted;
            GameManager.Instance.GameRestart += HandleGameRestart;
        }
    }

    void OnDestroy()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.GameStarted -= HandleGameStarted;
            GameManager.Instance.GameRestart -= HandleGameRestart;
        }
    }

    public void RegisterRecorder(IObjectStateRecorder recorder)
    {
        if (!recorders.Contains(recorder))
        {
            recorders.Add(recorder);
            recorder.InitObject(bufferLengthSeconds);
        }
    }

    public void DeregisterRecorder(IObjectStateRecorder recorder)
    {
        recorders.Remove(recorder);
    }

    /// <summary>
    /// Starts playing the recordings backwards, at most bufferLengthSeconds back; only while
    /// recording.
    /// </summary>
    public void StartRewind()
    {
        if (State != RecorderState.Recording)
        {
            return;
        }
        rewindLimit = Mathf.Max(0f, recordTime - bufferLengthSeconds);
        SetState(RecorderState.Rewinding);
        foreach (IObjectStateRecorder recorder in recorders.ToArray())
        {
            recorder.StartRewind(recordTime);
        }
    }

    /// <summary>
    /// Ends a rewind at the time reached; recording goes on from there.
    /// </summary>
    public void StopRewind()
    {
        if (State != RecorderState.Rewinding)
        {
            return;
        }
        foreach (IObjectStateRecorder recorder in recorders.ToArray())
        {
            recorder.StopRewind(recordTime);
        }
        SetState(RecorderState.Recording);
    }

    void LateUpdate()
    {
        if (State == RecorderState.Recording)
        {
            recordTime += Time.deltaTime;
            foreach (IObjectStateRecorder recorder in recorders.ToArray())
            {
                recorder.RecordFrame(recordTime);
            }
        }
        else if (State == RecorderState.Rewinding)
        {
            recordTime = Mathf.Max(rewindLimit, recordTime - Time.deltaTime * rewindSpeed);
            foreach (IObjectStateRecorder recorder in recorders.ToArray())
            {
                recorder.SetFrame(recordTime);
            }
            if (recordTime <= rewindLimit)
            {
                StopRewind();
            }
        }
    }

    private void HandleGameStarted()
    {
        if (RecordingEnabled && State == RecorderState.Stopped)
        {
            SetState(RecorderState.Recording);
        }
    }

    private void HandleGameRestart()
    {
        recordTime = 0f;
        foreach (IObjectStateRecorder recorder in recorders.ToArray())
        {
            recorder.Reset();
        }
        if (State != RecorderState.Stopped)
        {
            SetState(RecorderState.Stopped);
        }
    }

    private void SetState(RecorderState state)
    {
        State = state;
        OnStateChanged(state);
    }

    private void OnStateChanged(RecorderState state)
    {
        if (StateChanged != null)
        {
            StateChanged(state);
        }
    }
}
