// Stand-in for the Unity engine's Application and NetworkReachability (UnityEngine): the device's network state, set by the host; not Unity's code.
namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// ReachableViaLocalAreaNetwork (online) until the host sets another (Host.Reset restores it).
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }
}
