/*
 * Raises the settings window event when the button is clicked.
 */
using UnityEngine;

public class SettingsButton : MonoBehaviour
{
    public GameEvent settingsWindowEvent;
    public GameEvent settingsWindowEvent_ios;

    public void OnClick()
    {
        settingsWindowEvent.Raise();
    }
}
