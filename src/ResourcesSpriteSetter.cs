/*
 * Loads a sprite atlas from Resources once at Awake and puts the named sprite on the required
 * Image.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(Image))]
public class ResourcesSpriteSetter : MonoBehaviour
{
    [SerializeField]
    private string atlasPath;

    [SerializeField]
    private string spriteName;

    private Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
        SetSprite();
    }

    private void SetSprite()
    {
        image.sprite = Resources.Load<SpriteAtlas>(atlasPath).GetSprite(spriteName);
        // A name missing from the atlas leaves a null sprite, and the Image is then hidden instead
        // of drawing a blank.
        image.enabled = image.sprite != null;
    }
}
