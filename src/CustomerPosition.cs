/*
 * One customer slot in the UI. It shows a popup with a countdown bar, one display per dish
 * ordered, a like icon, and anchor points for effects that fly from the slot. The popup bar's
 * sprite is chosen from its fill amount each time the fill changes. SetDishDisplay builds a
 * display-only dish from the level's kitchen database inside a slot, or hides the slot when given
 * a null id. The isPopupActive flag makes repeated OpenPopup or ClosePopup calls do nothing until
 * the opposite call is made.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CustomerPosition : MonoBehaviour {
    [SerializeField]
    private List<DishDisplay> dishDisplays;
    [SerializeField]
    private Animation popup;
    [SerializeField]
    private Image  timerBarImage;
    [SerializeField]
    private GameObject timerBarHighlight;
    [SerializeField]
    private GameObject likeImage;
    [SerializeField]
    private Transform flyingCoinPosition;
    [SerializeField]
    private Sprite timerGreenSprite;
    [SerializeField]
    private Sprite timerYellowSprite;
    [SerializeField]
    private Sprite timerRedSprite;

    /// <summary>
    /// Only stored and exposed through IsFull; nothing in this class reads it.
    /// </summary>
    private bool isFull;
    /// <summary>
    /// Guards OpenPopup and ClosePopup against repeats, so a second OpenPopup does not reset a
    /// running timer bar.
    /// </summary>
    private bool isPopupActive;

    public bool IsFull {
        get { return isFull; }
        set { isFull = value; }
    }

    /// <summary>
    /// Restarting at a fill of 1 always picks the green sprite.
    /// </summary>
    public void OpenPopup() {
        if (!isPopupActive) {
            isPopupActive = true;
            popup.gameObject.SetActive(true);
            timerBarImage.fillAmount = 1f;
            SetTimerBarSprite();
        }
    }

    /// <summary>
    /// Only plays the close clip; this method does not deactivate the popup object.
    /// </summary>
    public void ClosePopup() {
        if (isPopupActive) {
            isPopupActive = false;
            popup.Play("CustomerPopupClose");
        }
    }

    public void UpdateTimer(float fillAmount) {
        timerBarImage.fillAmount = fillAmount;
        SetTimerBarSprite();
    }

    /// <summary>
    /// Both thresholds are strict: a fill above 0.5 is green, above 0.25 up to 0.5 is yellow, and
    /// 0.25 or less is red. For example, 0.5 gives yellow and 0.25 gives red.
    /// </summary>
    private void SetTimerBarSprite(){
        if (timerBarImage.fillAmount > .5f) {
            timerBarImage.sprite = timerGreenSprite;
        }
        else if (timerBarImage.fillAmount > .25f) {
            timerBarImage.sprite = timerYellowSprite;
        }
        else {
            timerBarImage.sprite = timerRedSprite;
        }
    }

    public void SetLikeImageVisibility(bool value){
        likeImage.SetActive(value);
    }

    /// <summary>
    /// Turning it off and on makes its enable-time behaviour run again, even if it was already
    /// active.
    /// </summary>
    public void AnimateTimerBarHighlight() {
        timerBarHighlight.SetActive(false);
        timerBarHighlight.SetActive(true);
    }
    
    public Vector3 LikeImagePosition {
        get { return likeImage.transform.position; }
    }

    public Vector3 FlyingCoinPosition {
        get { return flyingCoinPosition.position; }
    }

    public int dishDisplaysCount {
        get { return dishDisplays.Count; }
    }

    /// <summary>
    /// Only the upper bound of index is checked. An index at or past the count is ignored.
    /// </summary>
    public void SetDishDisplay(int index, string dishId) {
        if (index < dishDisplays.Count) {
            if (dishId != null) {
                // The slot is activated before the prefab lookup, so a missing prefab leaves the
                // slot active but empty.
                dishDisplays[index].Activate();
                MainDish dishPrefab = LevelManager.Instance.KitchenDatabase.GetPrefab(dishId);
                if (dishPrefab == null) {
                    Debug.LogError("DISH PREFAB IS NULL FOR ID: " + dishId);
                    return;
                }
                MainDish mainDish = dishPrefab.Get<MainDish>(dishDisplays[index].transform, true);
                // Copied into a new list, so later changes to this dish's ingredients do not touch
                // the list the database returned.
                mainDish.ingredients = new List<IngredientParameters>(LevelManager.Instance.KitchenDatabase.GetListOfIngredients(dishId));
                mainDish.SetContainerVisibility(true);
                mainDish.SetDisplayMode(true);
                mainDish.SetBakedMode(Dish.BakeMode.baked);
                mainDish.UpdateIngredientDisplays();
            }
            else {
                dishDisplays[index].Deactivate();
            }
        }
    }

    public void AnimateDishDisplay(int index) {
        if (index < dishDisplays.Count) {
            dishDisplays[index].Animate();
        }
    }

    /// <summary>
    /// An out-of-range index falls back to this object's own transform, so callers still get a
    /// usable position.
    /// </summary>
    public Transform DishDisplayTransform(int index) {
        if (index < dishDisplays.Count) {
            return dishDisplays[index].transform;
        }
        else {
            return transform;
        }
    }
}
