/*
 * One dish slot in a customer's order. Activate restores the slot's original size and hides its
 * image, and Animate plays the checkmark clip. ChangeSpriteToCheckMark hides every child and shows
 * the checkmark sprite in place of the dish.
 */
using UnityEngine;
using UnityEngine.UI;

public class DishDisplay : MonoBehaviour {
    [SerializeField]
    private Sprite checkmarkSprite;

    private Image       myImage;
    private Animation   myAnimation;
    private RectTransform myRectTransform;
    /// <summary>
    /// Captured in Awake so that Activate can undo any size change made since then.
    /// </summary>
    private Vector2     originalSizeDelta;

    private void Awake() {
        myImage = GetComponent<Image>();
        myAnimation = GetComponent<Animation>();
        myRectTransform = GetComponent<RectTransform>();
        originalSizeDelta = myRectTransform.sizeDelta;
    }

    public void Deactivate() {
        // Re-fetched here because Awake has not run if the object was never active.
        if (myImage == null) {
            myImage = GetComponent<Image>();
        }
        myImage.enabled = false;
        gameObject.SetActive(false);
    }

    public void Activate(){
        myImage.enabled = false;
        myRectTransform.sizeDelta = originalSizeDelta;
        gameObject.SetActive(true);
    }

    public void Animate(){
        if (myAnimation == null) {
            myAnimation = GetComponent<Animation>();
        }
        myAnimation.Play("DishDisplayCheckmark");
    }

    private void ChangeSpriteToCheckMark(){
        // Hides every child placed under the slot, including dish instances added by the customer
        // slot, before the checkmark sprite is shown.
        for (int i = transform.childCount - 1; i >= 0; i--) {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        if (myImage == null) {
            myImage = GetComponent<Image>();
        }
        myImage.sprite = checkmarkSprite;
        myImage.enabled = true;
    }
}
