using System;
using AndroidTools;
using UnityEngine;

namespace Performance
{
    /// <summary>
    /// The device's performance class: measured from the device's memory once Init has run, then
    /// whatever SetPerformanceClass chooses.
    /// </summary>
    public class DevicePerformance : MonoBehaviour
    {
        public static DevicePerformance Instance { get; private set; }

        public bool IsInitialized { get; private set; }
        public DevicePerformanceClass PerformanceClass { get; private set; }

        public event Action PerformanceInitialized;
        public event Action PerformanceClassChanged;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Memory below the quality manager's slow threshold gives Slow_Medium, below its medium
        /// threshold Medium_Slow, else Fast_UltraFast_SuperFast.
        /// </summary>
        public void Init()
        {
            AndroidQualityChangeManager quality = AndroidQualityChangeManager.Instance;
            if (SystemInfo.systemMemorySize < quality.RAM_MemoryToSlowPerformance)
            {
                PerformanceClass = DevicePerformanceClass.Slow_Medium;
            }
            else if (SystemInfo.systemMemorySize < quality.RAM_MemoryToMediumPerformance)
            {
                PerformanceClass = DevicePerformanceClass.Medium_Slow;
            }
            else
            {
                PerformanceClass = DevicePerformanceClass.Fast_UltraFast_SuperFast;
            }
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
