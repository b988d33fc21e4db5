using UnityEngine;

/// <summary>
/// Loads levelName when its button is released.
/// </summary>
[RequireComponent(typeof(Button))]
public class LoadLevelCommand : MonoBehaviour
{
    protected string levelName;

    protected virtual void Awake()
    {
        GetComponent<Button>().ButtonUp += HandlePressed;
    }

    protected virtual void HandlePressed(Button button)
    {
        LevelLoader.LoadLevel(levelName);
    }
}
