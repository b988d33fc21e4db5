using System.Collections.Generic;
using UnityEngine;

namespace ParkingGame.IntroCameraAnimation
{
    /// <summary>
    /// Holds the intro sweeps that levels choose by name.
    /// </summary>
    public class IntroCameraAnimDataManager : MonoBehaviour
    {
        public static IntroCameraAnimDataManager Instance { get; private set; }

        public List<IntroCameraAnimData> animations;

        private void Awake()
        {
            Instance = this;
        }

        public List<string> GetAnimList()
        {
            List<string> names = new List<string>();
            foreach (IntroCameraAnimData animation in animations)
            {
                names.Add(animation.name);
            }
            return names;
        }

        /// <summary>
        /// A copy of the first sweep with the name, so the caller may change it; null when there is
        /// none.
        /// </summary>
        public IntroCameraAnimData LoadAnim(string animName)
        {
            foreach (IntroCameraAnimData animation in animations)
            {
                if (animation.name == animName)
                {
                    return animation.Clone();
                }
            }
            return null;
        }
    }
}
