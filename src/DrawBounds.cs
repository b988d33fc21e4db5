using UnityEngine;

/// <summary>
/// Marks a volume for the editor's gizmo drawing: its bounds and colour.
/// </summary>
public class DrawBounds : MonoBehaviour
{
    public Bounds bounds;
    public Color gizmoColorBase;
}
