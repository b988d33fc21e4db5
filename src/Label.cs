using UnityEngine;

/// <summary>
/// A text element of the menus.
/// </summary>
public class Label : MonoBehaviour
{
    public string Text { get; set; }
}
