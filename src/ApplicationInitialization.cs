using System;
using UnityEngine;
using AndroidTools;
using Performance;

/// <summary>
/// The game's start-up: in Start, once every object of the scene is awake, it initialises the
/// plugin manager, the device performance and the quality manager, then reports that the
/// application is initialised.
/// </summary>
public class ApplicationInitialization : MonoBehaviour
{
    public static bool IsInitialized { get; private set; }

    public static event Action InitializedEvent;

    private void Start()
    {
        PluginManager.Init();
        DevicePerformance.Instance.Init();
        AndroidQualityChangeManager.Instance.Init();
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
