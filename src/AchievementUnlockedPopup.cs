/*
 * Shows the name AchievementButton stored before raising the popup event. Each time it is enabled,
 * it closes its window after 1.8 s, which is shorter than the 2.4 s gap between popups.
 */
using TMPro;
using UnityEngine;

public class AchievementUnlockedPopup : MonoBehaviour
{
    public TextMeshProUGUI _name;
    public WindowController windowController;

    private void OnEnable()
    {
        _name.text = AchievementButton.CurrentPopupAchievementName;
        Invoke(nameof(ClosePopup), 1.8f);
    }

    private void ClosePopup()
    {
        windowController.CloseWindow();
    }
}
