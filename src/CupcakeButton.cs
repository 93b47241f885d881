/*
 * A cupcake button variant of CupcakeView that shows a collect label and a collectable sign.
 */
using I2.Loc;
using UnityEngine;

public class CupcakeButton : CupcakeView
{
    [SerializeField] private GameObject collectableSign;
    [SerializeField] private LocalizedString collectLocalizedString;

    protected override void SetCollectText()
    {
        timeText.text = collectLocalizedString.ToString();
    }

    protected override void SetCollectableState()
    {
        // Visible only when the cooldown is over and storage is not full.
        collectableSign.SetActive(!mainMenuCupcake.CoolDown.IsCoolingDown && !mainMenuCupcake.IsMax);
    }
}
