/*
 * Moves a target RectTransform onto the pivot point of the sprite shown by this object's Image. It
 * works out the size at which the sprite is drawn when it is fitted, centred and with its aspect
 * ratio kept, inside this rect. It then turns the sprite's pivot into an anchor of the rect. Start
 * runs it once, and the inspector button runs it again on demand.
 */
using UnityEngine;
using UnityEngine.UI;
using NaughtyAttributes;

[RequireComponent(typeof(Image))]
public class ObjectToSpritePivotSetter : MonoBehaviour
{
    [SerializeField]
    private RectTransform target;
    private Image myImage;
    protected Image MyImage
    {
        get
        {
            if (myImage == null)
            {
                myImage = GetComponent<Image>();
            }
            return myImage;
        }
    }

    private void Start()
    {
        SetPreparationDisplayPosition();
    }

    /// <summary>
    /// Sets pivot of target according to MyImage sprite.
    /// </summary>
    [Button]
    private void SetPreparationDisplayPosition()
    {
        // With no sprite there is no pivot to follow, so the target is left where it is.
        if (MyImage.sprite == null)
        {
            Debug.LogWarning("Sprite is null!", this);
            return;
        }

        Vector2 rectSize = GetComponent<RectTransform>().sizeDelta;
        Vector2 spriteSize = MyImage.sprite.rect.size;
        Vector2 drawnSize;

        float spriteRatio = spriteSize.x / spriteSize.y;
        float rectRatio = rectSize.x / rectSize.y;
        // A sprite wider than the rect fills the width; otherwise it fills the height. E.g. rect
        // 200x100 and sprite 100x100 give ratios 1 and 2, so the height fills and the drawn size
        // is 100x100.
        if (spriteRatio > rectRatio)
        {
            drawnSize.x = rectSize.x;
            drawnSize.y = drawnSize.x / spriteRatio;
        }
        else
        {
            drawnSize.y = rectSize.y;
            drawnSize.x = drawnSize.y * spriteRatio;
        }

        Vector2 spritePivot = MyImage.sprite.pivot;
        Vector2 normalizedPivot = new Vector2(spritePivot.x / spriteSize.x, spritePivot.y / spriteSize.y);
        // Offsets the pivot from the centre in drawn size, then rescales it to the rect.
        // Continuing the example, a pivot at pixel (0,0) gives the anchor (0.25, 0).
        Vector2 anchor = new Vector2(((normalizedPivot.x - 0.5f) * drawnSize.x / rectSize.x) + 0.5f, ((normalizedPivot.y - 0.5f) * drawnSize.y / rectSize.y) + 0.5f);

        // With both anchors equal and a zero anchored position, the target sits exactly on that
        // point whatever its own size.
        target.anchorMin = anchor;
        target.anchorMax = anchor;
        target.anchoredPosition = Vector2.zero;
    }
}
