using System;
using UnityEngine;

/// <summary>
/// A touch button: the touch input calls Press, Release or Cancel, and the button raises the
/// matching event.
/// </summary>
public class Button : MonoBehaviour
{
    public enum ButtonState
    {
        Up,
        Down
    }

    public ButtonState buttonState;

    public event Action<Button> ButtonUp;
    public event Action<Button> ButtonDown;
    public event Action<Button> ButtonCancel;

    public void Press()
    {
        buttonState = ButtonState.Down;
        OnButtonDown();
    }

    public void Release()
    {
        buttonState = ButtonState.Up;
        OnButtonUp();
    }

    /// <summary>
    /// The press was aborted (the finger left the button), so the button goes up without a click.
    /// </summary>
    public void Cancel()
    {
        buttonState = ButtonState.Up;
        OnButtonCancel();
    }

    private void OnButtonUp()
    {
        if (ButtonUp != null)
        {
            ButtonUp(this);
        }
    }

    private void OnButtonDown()
    {
        if (ButtonDown != null)
        {
            ButtonDown(this);
        }
    }

    private void OnButtonCancel()
    {
        if (ButtonCancel != null)
        {
            ButtonCancel(this);
        }
    }
}
