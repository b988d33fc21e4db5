using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes through the engine and tells listeners which scene has finished loading.
/// </summary>
public static class UnitySceneManager
{
    public const string GameSceneName = "Game";

    public static event Action<string> LoadSceneFinished;

    public static void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
        OnLoadSceneFinished(sceneName);
    }

    private static void OnLoadSceneFinished(string sceneName)
    {
        if (LoadSceneFinished != null)
        {
            LoadSceneFinished(sceneName);
        }
    }
}
