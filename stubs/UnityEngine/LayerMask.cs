// Stand-in for the Unity engine's LayerMask (UnityEngine): layer names, Unity's built-in ones plus the game's "Vehicle" (8); not Unity's code.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Vehicle" };

        public static int NameToLayer(string layerName)
        {
            return layerName == null ? -1 : Array.IndexOf(names, layerName);
        }
    }
}
