using UnityEngine;
using Performance;

/// <summary>
/// On OpenGL ES 2.0 graphics versions, clears lightmaps from all renderers after each level
/// load.
/// </summary>
public class RemoveLightMapsOnOpenGLES2 : MonoBehaviour
{
    void Start()
    {
        Debug.Log("------------------------- RemoveLightMapsOnOpenGLES2 -> graphicsDeviceVersion: " + SystemInfo.graphicsDeviceVersion + "|");
        if(ParkingGame.Gameplay.GameManager.Instance != null)
        {
            ParkingGame.Gameplay.GameManager.Instance.LevelLoaded += GameManager_Instance_LevelLoaded;
        }
    }

    private void GameManager_Instance_LevelLoaded()
    {
        RemoveLightMapsOnOGL2();
    }

    private void RemoveLightMapsOnOGL2()
    {
        // A substring match on the version string, so "OpenGL ES 2.0" with any vendor text
        // matches.
        if (SystemInfo.graphicsDeviceVersion.IndexOf("OpenGL ES 2.0") != -1)
        {
            Debug.Log("------------------------- DEACTIVATE");
            var renderes = UnityEngine.Object.FindObjectsOfType<Renderer>();
            foreach (var item in renderes)
            {
                // -1 means the renderer uses no lightmap.
                item.lightmapIndex = -1;
            }
        }
    }

    void OnDestroy()
    {
        if (ParkingGame.Gameplay.GameManager.Instance != null)
        {
            ParkingGame.Gameplay.GameManager.Instance.LevelLoaded -= GameManager_Instance_LevelLoaded;
        }
    }
}
