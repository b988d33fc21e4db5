/*
 * Opens a menu window by activating its object and then raising MenuOpen, so listeners see the
 * window already active. Instance is the last instance to wake.
 */
using System;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public static MenuManager Instance { get; private set; }

    public event Action<MenuWindow> MenuOpen;

    private void Awake()
    {
        Instance = this;
    }

    public void OpenMenu(MenuWindow window)
    {
        window.gameObject.SetActive(true);
        OnMenuOpen(window);
    }

    private void OnMenuOpen(MenuWindow window)
    {
        if (MenuOpen != null)
        {
            MenuOpen(window);
        }
    }
}
