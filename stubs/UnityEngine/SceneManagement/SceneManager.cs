// Stand-in for the Unity engine's SceneManager and LoadSceneMode (UnityEngine.SceneManagement): no scene files, so loading only reports the scene as loaded; not Unity's code.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (sceneLoaded != null)
            {
                sceneLoaded(scene, mode);
            }
        }

        /// <summary>
        /// Raises sceneLoaded at once; the objects in the scene stay.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            OnSceneLoaded(new Scene(sceneName), LoadSceneMode.Single);
        }
    }

    public enum LoadSceneMode
    {
        Single
    }
}
