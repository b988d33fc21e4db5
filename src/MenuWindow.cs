using UnityEngine;

/// <summary>
/// A menu window that MenuManager opens; windows are told apart by their object's name.
/// </summary>
public class MenuWindow : MonoBehaviour
{
}
