// Stand-in for the Unity engine's SceneManager and LoadSceneMode (UnityEngine.SceneManagement): no scene files, so loading only switches the active scene's name; not Unity's code.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static string activeScene = "";

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (sceneLoaded != null)
            {
                sceneLoaded(scene, mode);
            }
        }

        /// <summary>
        /// Makes the scene active and raises sceneLoaded at once; the objects in the scene stay.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            activeScene = sceneName;
            OnSceneLoaded(new Scene(sceneName), LoadSceneMode.Single);
        }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }
}
