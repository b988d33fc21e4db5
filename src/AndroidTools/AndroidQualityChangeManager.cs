/*
 * Lazily created singleton that decides the device quality class and keeps it in PlayerPrefs. Init
 * first sets default thresholds. It then waits for two independent sources: DevicePerformance
 * finishing its setup and PluginManager becoming ready. Either may already be ready, in which case
 * its handler runs at once. Each handler sets its own flag and calls PartInitialized. Once both
 * flags are set, the stored quality is pushed to DevicePerformance, later class changes are
 * tracked, and IsInitializedEvent is raised. PlayerPrefs also holds the first-run FPS-check state
 * and a low-quality button state.
 */
using UnityEngine;
using ParkingGame.Levels;
using Performance;
using ParkingGame;
using AndroidTools;
using System;

namespace AndroidTools
{
    public class AndroidQualityChangeManager
    {
        private static AndroidQualityChangeManager instance;
        /// <summary>
        /// Set only from the remote parameter FORCE_FPS_MEASURE; when true, RunFPSMesurement
        /// returns true.
        /// </summary>
        private bool forceFPSMeasure;

        /// <summary>
        /// Both readiness flags must be true before InitializeDone runs; each is set once by its
        /// own handler.
        /// </summary>
        private bool initializationPluginManager = false;
        private bool initializationDevicePerformance = false;

        /// <summary>
        /// An int cast of DevicePerformanceClass; it stays 0 until DevicePerformanceInitialized
        /// reads or picks a value.
        /// </summary>
        private int currentQuality;

        /// <summary>
        /// PlayerPrefs keys; changing a value makes earlier saved state unreadable.
        /// </summary>
        private string stringFirstRunFPSCheck = "FirstRunFPSCheck";
        private string lowQualityButtonState = "LowQualityButtonState";
        private string QualitySelected = "QualitySelected";

        public float minFPSToMediumQuality { get; private set; }
        public float minFPSToChangeQuality { get; private set; }
        public float minFPSInMenuToSlowQuality { get; private set; }
        public float minFPSInMenuToMediumQuality { get; private set; }

        public int mediumQualityName { get; private set; }
        public int slowQualityName { get; private set; }

        public int maxPerformanceLevel { get; private set; }

        public bool doFPSMesurement { get; private set; }

        public int RAM_MemoryToSlowPerformance { get; private set; }
        public int RAM_MemoryToMediumPerformance { get; private set; }

        public bool isInitialized { get; private set; }

        public static AndroidQualityChangeManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AndroidQualityChangeManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Defaults are set before any remote read, so the Read*Parameter helpers fall back to
        /// them.
        /// </summary>
        public void Init()
        {
            isInitialized = false;
            SetupStandardValues();
            if (DevicePerformance.Instance.IsInitialized)
            {
                DevicePerformanceInitialized();
            }
            else
            {
                DevicePerformance.Instance.PerformanceInitialized += DevicePerformanceInitialized;
            }

            if (PluginManager.IsPluginManagerReady)
            {
                UpdateParameters();
            }
            else
            {
                PluginManager.PluginManagerIsReadyEvent += UpdateParameters;
            }
        }

        private void SetupStandardValues()
        {
            minFPSToChangeQuality = 35;
            mediumQualityName = 3;
            slowQualityName = 1;
            doFPSMesurement = false;
            minFPSInMenuToSlowQuality = 30;
            minFPSInMenuToMediumQuality = 45;
            RAM_MemoryToSlowPerformance = 1400;
            RAM_MemoryToMediumPerformance = 2200;
        }

        /// <summary>
        /// Each numeric read keeps its current value when the remote parameter is empty or does not
        /// parse.
        /// </summary>
        internal void UpdateParameters()
        {
            minFPSToChangeQuality = ReadFloatParameter("MIN_FPS_TO_CHANGE_QUALITY", minFPSToChangeQuality);
            RAM_MemoryToSlowPerformance = ReadIntParameter("RAM_MEMORY_TO_SLOW_PERFORMANCE", RAM_MemoryToSlowPerformance);
            RAM_MemoryToMediumPerformance = ReadIntParameter("RAM_MEMORY_TO_MEDIUM_PERFORMANCE", RAM_MemoryToMediumPerformance);
            ReadBoolParameter("FORCE_FPS_MEASURE", out forceFPSMeasure);
            initializationPluginManager = true;
            PartInitialized();
        }

        private void PartInitialized()
        {
            isInitialized = initializationPluginManager && initializationDevicePerformance;
            if (isInitialized)
            {
                InitializeDone();
            }
        }

        private void InitializeDone()
        {
            // The push happens before subscribing to PerformanceClassChanged, so this call does
            // not reach PerformanceClassChangedHandler.
            if (currentQuality != (int)DevicePerformance.Instance.PerformanceClass)
            {
                DevicePerformance.Instance.SetPerformanceClass((DevicePerformanceClass)currentQuality);
            }
            DevicePerformance.Instance.PerformanceClassChanged += PerformanceClassChangedHandler;
            OnInit();
        }

        public event Action IsInitializedEvent;
        public virtual void OnInit()
        {
            if (IsInitializedEvent != null)
            {
                IsInitializedEvent();
            }
        }


        /// <summary>
        /// Unsubscribes first so a later PerformanceInitialized does not run this again. A stored
        /// value of -1 (the default when the key is missing) means no choice yet. In that case, a
        /// device class at or below Medium_Slow gets Slow_Medium and anything faster gets
        /// Fast_UltraFast_SuperFast, and the pick is saved at once.
        /// </summary>
        private void DevicePerformanceInitialized()
        {
            DevicePerformance.Instance.PerformanceInitialized -= DevicePerformanceInitialized;
            currentQuality = PlayerPrefs.GetInt(QualitySelected,-1);
            if (currentQuality == -1)
            {
                if (DevicePerformance.Instance.ClassSlowerEqual(DevicePerformanceClass.Medium_Slow))
                {
                    currentQuality = (int)DevicePerformanceClass.Slow_Medium;
                }
                else
                {
                    currentQuality = (int)DevicePerformanceClass.Fast_UltraFast_SuperFast;
                }

                PlayerPrefs.SetInt(QualitySelected, currentQuality);
            }
            initializationDevicePerformance = true;
            PartInitialized();
        }

        /// <summary>
        /// Keeps the saved quality in step with class changes made elsewhere after initialization.
        /// </summary>
        private void PerformanceClassChangedHandler()
        {
            currentQuality = (int)DevicePerformance.Instance.PerformanceClass;
            PlayerPrefs.SetInt(QualitySelected, currentQuality);
        }

        /// <summary>
        /// Example: "40" returns 40; an empty value returns startValue untouched.
        /// </summary>
        private float ReadFloatParameter(string parameterName, float startValue)
        {
            float valueToChange = startValue;
            if (PluginManager.GetRemoteParameter(parameterName) != string.Empty)
            {
                // A failed parse keeps startValue.
                if (!float.TryParse(PluginManager.GetRemoteParameter(parameterName), out valueToChange))
                {
                    valueToChange = startValue;
                }
            }
            return valueToChange;
        }

        /// <summary>
        /// Same as ReadFloatParameter for ints; for example "1.5" fails int parsing and returns
        /// startValue.
        /// </summary>
        private int ReadIntParameter(string parameterName, int startValue)
        {
            int valueToChange = startValue;
            if (PluginManager.GetRemoteParameter(parameterName) != string.Empty)
            {
                if (!int.TryParse(PluginManager.GetRemoteParameter(parameterName), out valueToChange))
                {
                    valueToChange = startValue;
                }
            }
            return valueToChange;
        }

        private void ReadBoolParameter(string parameterName, out bool valueToChange)
        {
            // Only a case-insensitive "true" yields true; an empty or any other value yields
            // false.
            valueToChange = PluginManager.GetRemoteParameter(parameterName).ToUpper() == "TRUE";
        }

        /// <summary>
        /// True if any of three holds: the measurement flag, the remote force flag, or a stored
        /// FirstRun state.
        /// </summary>
        internal bool RunFPSMesurement()
        {
            Debug.Log("______________++++++++++++++++++++" + doFPSMesurement + ":" + forceFPSMeasure + ":" + GetFirstRunState() + ":" + minFPSToChangeQuality + ":");
            return doFPSMesurement || forceFPSMeasure || GetFirstRunState() == FirstRunState.FirstRun;
        }

        /// <summary>
        /// A missing key reads as 0 cast to FirstRunState.
        /// </summary>
        internal FirstRunState GetFirstRunState()
        {
            return (FirstRunState)PlayerPrefs.GetInt(stringFirstRunFPSCheck, 0);
        }

        internal void ChangeFirstRunState(FirstRunState state)
        {
            PlayerPrefs.SetInt(stringFirstRunFPSCheck, (int)state);
        }

        internal void ChangeLowQualityButtonState(ButtonQualityState state)
        {
            PlayerPrefs.SetInt(lowQualityButtonState, (int)state);
        }

        internal ButtonQualityState GetLowQualityButtonState()
        {
            // -1 is returned while the key has never been set.
            return (ButtonQualityState)PlayerPrefs.GetInt(lowQualityButtonState, -1);
        }

    }

}
