using UnityEngine;
using UnityEngine.UI;
using NaughtyAttributes;

/// <summary>
/// Sprite pivot math assumes the Image draws its sprite aspect-fit (preserve aspect) inside this
/// RectTransform.
/// </summary>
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
        if (MyImage.sprite == null)
        {
            Debug.LogWarning("Sprite is null!", this);
            return;
        }

        Vector2 a = GetComponent<RectTransform>().sizeDelta;
        Vector2 b = MyImage.sprite.rect.size;
        Vector2 c;

        float ratioBSpriteSize = b.x / b.y;
        float ratioAScreenSize = a.x / a.y;
        // Wider sprite fills the full width and is letterboxed vertically; otherwise it fills the
        // height. E.g. a 200x100 rect with a 100x100 sprite draws at 100x100.
        if (ratioBSpriteSize > ratioAScreenSize)
        {
            c.x = a.x;
            c.y = c.x / ratioBSpriteSize;
        }
        else
        {
            c.y = a.y;
            c.x = c.y * ratioBSpriteSize;
        }

        Vector2 pivotN = MyImage.sprite.pivot;
        Vector2 d = new Vector2(pivotN.x / b.x, pivotN.y / b.y);
        // Pivot is moved from sprite space to rect space around the centre. E.g. pivot 0.25 across
        // a drawn width of 100 in a rect 200 wide gives 0.375.
        Vector2 e = new Vector2(((d.x - 0.5f) * c.x / a.x) + 0.5f, ((d.y - 0.5f) * c.y / a.y) + 0.5f);

        target.anchorMin = e;
        target.anchorMax = e;
        target.anchoredPosition = Vector2.zero;
    }
}
