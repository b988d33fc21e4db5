// Stand-in for the Unity engine's Scene (UnityEngine.SceneManagement): a scene known by name; not Unity's code.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; private set; }
    }
}
