/*
 * Button for a consumable booster that hides its content while the booster is locked and otherwise
 * shows the remaining count. A click asks the booster to enable and then redraws, so the count can
 * drop at once.
 */
using UnityEngine;

public class BoosterButton : BoosterInteractable
{
    [SerializeField] private ConsumableBooster myBooster;
    [SerializeField] private GameObject content;

    protected override void UpdateAppearance()
    {
        if (myBooster.IsLocked)
        {
            content.SetActive(false);
            return;
        }

        content.SetActive(true);
        myCountText.text = myBooster.Count.ToString();
    }

    public override void OnClick()
    {
        myBooster.Enable();

        UpdateAppearance();
    }

    protected override Booster MyBooster()
    {
        return myBooster;
    }
}
