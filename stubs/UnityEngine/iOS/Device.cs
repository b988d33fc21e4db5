// Stand-in for the Unity engine's Device (UnityEngine.iOS): the running device's generation, set by the host; not Unity's code.
namespace UnityEngine.iOS
{
    public static class Device
    {
        /// <summary>
        /// Unknown until the host sets another (Host.Reset restores it).
        /// </summary>
        public static DeviceGeneration generation { get; set; }
    }
}
