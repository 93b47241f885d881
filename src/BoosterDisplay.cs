/*
 * Shows its own GameObject only while a toggleable booster is enabled, following the booster's
 * toggle event.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterDisplay : MonoBehaviour
{
    [SerializeField] private ToggleableBooster myBooster;
    [SerializeField] private Image myImage;

    void Start()
    {
        // Subscribed in Start and removed in OnDestroy, not on enable and disable, so hiding
        // itself does not stop it from hearing the toggle that shows it again.
        myBooster.BoosterToggledEvent += CheckState;
        CheckState();
    }

    public void CheckState()
    {
        gameObject.SetActive(myBooster.IsEnabled);
    }

    public void CheckState(bool value)
    {
        gameObject.SetActive(value);
    }

    private void OnDestroy() 
    {
        myBooster.BoosterToggledEvent -= CheckState;
    }
}
