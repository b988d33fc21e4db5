using System;
using UnityEngine;

/// <summary>
/// Reports the touches that end on its object; the touch input calls ReleaseTouch.
/// </summary>
public class ObserverCollider : MonoBehaviour
{
    public event Action<ObserverTouch> TouchUp;

    public void ReleaseTouch(ObserverTouch touch)
    {
        OnTouchUp(touch);
    }

    private void OnTouchUp(ObserverTouch touch)
    {
        if (TouchUp != null)
        {
            TouchUp(touch);
        }
    }
}
