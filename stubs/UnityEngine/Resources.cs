// Stand-in for the Unity engine's Resources (UnityEngine): loads the assets that the host registered with Host.RegisterResource (the game ships no asset files); not Unity's code.
namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            Object asset;
            return Host.resources.TryGetValue(path, out asset) ? asset : null;
        }
    }
}
