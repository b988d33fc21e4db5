using System.Collections.Generic;
using UnityEngine;
using Performance;

/// <summary>
/// Gives a subclass the parameters of localParameters that belong to the device's performance
/// class and to the running device, once the device performance is initialised and again each
/// time the class changes.
/// </summary>
public abstract class ChangeParametersOnTargetPerformanceBaseClass : MonoBehaviour
{
    public PerformanceFunctionality functionality;
    public DisabledFunctionalityParams localParameters;

    protected abstract bool SetParameters(Dictionary<string, string> parameters);

    protected abstract void InitFunctionalityParams(PerformanceFunctionality func);

    protected virtual void Awake()
    {
        InitFunctionalityParams(functionality);
        DevicePerformance.Instance.PerformanceClassChanged += HandlePerformanceClassChanged;
        if (DevicePerformance.Instance.IsInitialized)
        {
            ApplyClassParameters();
        }
        else
        {
            DevicePerformance.Instance.PerformanceInitialized += HandlePerformanceClassChanged;
        }
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Unsubscribe()
    {
        if (DevicePerformance.Instance != null)
        {
            DevicePerformance.Instance.PerformanceClassChanged -= HandlePerformanceClassChanged;
            DevicePerformance.Instance.PerformanceInitialized -= HandlePerformanceClassChanged;
        }
    }

    private void HandlePerformanceClassChanged()
    {
        // A subclass with its own OnDestroy hides the one above, so a destroyed component
        // unhooks itself here.
        if (this == null)
        {
            Unsubscribe();
            return;
        }
        DevicePerformance.Instance.PerformanceInitialized -= HandlePerformanceClassChanged;
        ApplyClassParameters();
    }

    /// <summary>
    /// The entry of the device's class merged with the entry of the running device's generation;
    /// a class and a device with no entry get an empty dictionary, so nothing of another class
    /// stays applied.
    /// </summary>
    private void ApplyClassParameters()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        if (localParameters != null && localParameters.classParams != null)
        {
            foreach (DisabledClassParam classParam in localParameters.classParams)
            {
                if (classParam.performanceClass == DevicePerformance.Instance.PerformanceClass)
                {
                    AddParameters(parameters, classParam.parameters);
                }
            }
        }
        if (localParameters != null && localParameters.deviceParams != null)
        {
            foreach (DisabledDeviceParam deviceParam in localParameters.deviceParams)
            {
                if (deviceParam.deviceIdentifier == UnityEngine.iOS.Device.generation.ToString())
                {
                    AddParameters(parameters, deviceParam.parameters);
                }
            }
        }
        SetParameters(parameters);
    }

    private static void AddParameters(Dictionary<string, string> parameters, Dictionary<string, string> added)
    {
        foreach (KeyValuePair<string, string> parameter in added)
        {
            parameters[parameter.Key] = parameter.Value;
        }
    }
}
