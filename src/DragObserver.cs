using UnityEngine;

/// <summary>
/// Observes the player's drags through the camera on its object.
/// </summary>
[RequireComponent(typeof(Camera))]
public class DragObserver : MonoBehaviour
{
    public static DragObserver Instance { get; private set; }

    public Camera Cam { get; private set; }

    private void Awake()
    {
        Instance = this;
        Cam = GetComponent<Camera>();
    }
}
