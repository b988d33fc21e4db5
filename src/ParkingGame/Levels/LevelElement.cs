using System.Collections.Generic;
using UnityEngine;

namespace ParkingGame.Levels
{
    /// <summary>
    /// Base of the objects a level is built from. The level's save and load go through
    /// SaveParameters and LoadParameters; the element keeps its data in elementParameters.
    /// </summary>
    public class LevelElement : MonoBehaviour
    {
        /// <summary>
        /// Devices of this performance class or slower do without the element's effects.
        /// </summary>
        public Performance.DevicePerformanceClass disabledPerformanceClass;

        protected Dictionary<object, object> elementParameters;

        // Hooks for the elements; the base has nothing to set up or release.
        protected virtual void Awake()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void ElementParametersLoaded()
        {
        }

        protected virtual void ElementParametersSaving()
        {
        }

        /// <summary>
        /// Called by GameManager on a restart, to put the element back as the level starts.
        /// </summary>
        public virtual void ResetObjectState()
        {
        }

        public Dictionary<object, object> SaveParameters()
        {
            ElementParametersSaving();
            return elementParameters;
        }

        public void LoadParameters(Dictionary<object, object> parameters)
        {
            elementParameters = parameters;
            ElementParametersLoaded();
        }
    }
}
