// Stand-in for the Unity engine's StaticBatchingUtility (UnityEngine): static batching is a renderer's job, so Combine only records the root; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class StaticBatchingUtility
    {
        internal static readonly HashSet<GameObject> combined = new HashSet<GameObject>();

        public static void Combine(GameObject staticBatchRoot)
        {
            combined.Add(staticBatchRoot);
        }

        /// <summary>
        /// Stand-in only: whether Combine was called with this root since the last Host.Reset.
        /// </summary>
        public static bool IsCombined(GameObject staticBatchRoot)
        {
            return combined.Contains(staticBatchRoot);
        }
    }
}
