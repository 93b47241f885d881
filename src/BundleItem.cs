/*
 * Shows one bundle entry as an icon with a count label, or with a localized unlimited-energy
 * label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BundleItem : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI countText;
    [SerializeField] Image image;
    [SerializeField] I2.Loc.LocalizedString unlimitedEnergyMinutes0;

    public void UpdateUI(int count, Sprite sprite)
    {
        countText.text = "x" + count.ToString();
        image.sprite = sprite;
    }

    public void UpdateAsEnergy(int minutes, Sprite sprite)
    {
        // Every "000" in the localized text is replaced by the minute count, so 30 minutes puts
        // "30" in its place.
        countText.text = (unlimitedEnergyMinutes0.ToString()).Replace("000", minutes.ToString());
        image.sprite = sprite;
    }
}
