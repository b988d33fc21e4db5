// Stand-in for the Unity engine's SystemInfo (UnityEngine): device values, set by the host; not Unity's code.
namespace UnityEngine
{
    public static class SystemInfo
    {
        internal const string DefaultGraphicsDeviceVersion = "OpenGL ES 3.0";
        internal const int DefaultSystemMemorySize = 3072;

        /// <summary>
        /// "OpenGL ES 3.0" until the host sets another (Host.Reset restores it).
        /// </summary>
        public static string graphicsDeviceVersion { get; set; } = DefaultGraphicsDeviceVersion;

        /// <summary>
        /// The device's memory in megabytes: 3072 until the host sets another (Host.Reset restores
        /// it).
        /// </summary>
        public static int systemMemorySize { get; set; } = DefaultSystemMemorySize;
    }
}
