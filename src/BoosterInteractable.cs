/*
 * Base for booster UI controls: a subclass supplies the booster and the drawing. This class keeps
 * the drawing in step by registering it with the booster while the control is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public abstract class BoosterInteractable : MonoBehaviour
{
    [SerializeField] protected TextMeshProUGUI myCountText;
    [SerializeField] protected Image myImage;

    protected abstract Booster MyBooster();

    protected abstract void UpdateAppearance();

    private void OnEnable()
    {
        MyBooster().Register(UpdateAppearance);
        UpdateAppearance();
    }

    private void OnDisable()
    {
        MyBooster().UnRegister(UpdateAppearance);
    }

    private void Start()
    {
        // The sprite is set before the redraw so that a subclass can replace it, for example with
        // a lock icon.
        myImage.sprite = MyBooster().Sprite;
        UpdateAppearance();
    }

    public abstract void OnClick();
}
