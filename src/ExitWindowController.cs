/*
 * Toggles windows on each raise of OpenWindowEvent while enabled: it closes the most recently
 * opened window if any is open, and otherwise opens its own window.
 */
using UnityEngine;

public class ExitWindowController : WindowController
{
    void OnEnable()
    {
        OpenWindowEvent.Register(ChangeState);
    }

    void OnDisable()
    {
        OpenWindowEvent.UnRegister(ChangeState);
    }

    void ChangeState()
    {
        if (IsWindowOpen)
        {
            openWindows[openWindows.Count - 1].CloseWindow();
        }
        else
        {
            OpenWindow();
        }
    }
}
