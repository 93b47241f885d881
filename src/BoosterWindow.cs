/*
 * Base for booster windows: on every enable it reads the booster currently held by the shared
 * BoosterWindowsManager and shows its localized name and sprite.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoosterWindow : MonoBehaviour
{
    [SerializeField] protected BoosterWindowsManager boosterWindowsManager;
    [SerializeField] protected TextMeshProUGUI boosterName;
    [SerializeField] protected Image boosterImage;

    protected virtual void OnEnable()
    {
        boosterName.text = boosterWindowsManager.Booster.LocalizedBoosterName;
        boosterImage.sprite = boosterWindowsManager.Booster.Sprite;
    }
}
