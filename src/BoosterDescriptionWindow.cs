/*
 * Shows the current booster's localized description each time the window is enabled, after the
 * base window's own enable step runs.
 */
using TMPro;
using UnityEngine;

public class BoosterDescriptionWindow : BoosterWindow
{
    [SerializeField]
    private TextMeshProUGUI boosterDescription;

    protected override void OnEnable()
    {
        base.OnEnable();
        boosterDescription.text = boosterWindowsManager.Booster.LocalizedBoosterDescription;
    }
}
