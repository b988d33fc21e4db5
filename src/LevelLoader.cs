/// <summary>
/// Loads a scene by name, passing the name unchanged to UnitySceneManager.
/// </summary>
public static class LevelLoader
{
    public static void LoadLevel(string sceneName)
    {
        UnitySceneManager.LoadScene(sceneName);
    }
}
