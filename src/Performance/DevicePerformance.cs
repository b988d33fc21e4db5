using System;
using UnityEngine;

namespace Performance
{
    /// <summary>
    /// The device's performance class: startClass once Init has run, then whatever
    /// SetPerformanceClass chooses.
    /// </summary>
    public class DevicePerformance : MonoBehaviour
    {
        public static DevicePerformance Instance { get; private set; }

        public DevicePerformanceClass startClass = DevicePerformanceClass.Fast_UltraFast_SuperFast;

        public bool IsInitialized { get; private set; }
        public DevicePerformanceClass PerformanceClass { get; private set; }

        public event Action PerformanceInitialized;
        public event Action PerformanceClassChanged;

        private void Awake()
        {
            Instance = this;
        }

        public void Init()
        {
            PerformanceClass = startClass;
            IsInitialized = true;
            OnPerformanceInitialized();
        }

        public void SetPerformanceClass(DevicePerformanceClass performanceClass)
        {
            if (PerformanceClass != performanceClass)
            {
                PerformanceClass = performanceClass;
                OnPerformanceClassChanged();
            }
        }

        /// <summary>
        /// True when the device's class is performanceClass or a slower one.
        /// </summary>
        public bool ClassSlowerEqual(DevicePerformanceClass performanceClass)
        {
            return PerformanceClass <= performanceClass;
        }

        private void OnPerformanceInitialized()
        {
            if (PerformanceInitialized != null)
            {
                PerformanceInitialized();
            }
        }

        private void OnPerformanceClassChanged()
        {
            if (PerformanceClassChanged != null)
            {
                PerformanceClassChanged();
            }
        }
    }
}
