using UnityEngine;

/// <summary>
/// Shows messages to the player; the last one shown stays current.
/// </summary>
public class MessageDisplayManager : MonoBehaviour
{
    public static MessageDisplayManager Instance { get; private set; }

    public string CurrentMessage { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void DisplayMessage(string text, MessageStyle style)
    {
        CurrentMessage = text;
    }
}
