using System;
using UnityEngine;
using AndroidTools;
using Performance;

/// <summary>
/// The game's start-up: in Start, once every object of the scene is awake, it initialises the
/// plugin manager, the quality manager (whose memory thresholds the device performance reads)
/// and the device performance, then reports that the application is initialised.
/// </summary>
public class ApplicationInitialization : MonoBehaviour
{
    public static bool IsInitialized { get; private set; }

    public static event Action InitializedEvent;

    private void Start()
    {
        PluginManager.Init();
        AndroidQualityChangeManager.Instance.Init();
        DevicePerformance.Instance.Init();
        IsInitialized = true;
        OnInitializedEvent();
    }

    /// <summary>
    /// The static state goes with the object, so a new scene initialises afresh.
    /// </summary>
    private void OnDestroy()
    {
        IsInitialized = false;
        InitializedEvent = null;
    }

    private static void OnInitializedEvent()
    {
        if (InitializedEvent != null)
        {
            InitializedEvent();
        }
    }
}
