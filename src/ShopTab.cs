/*
 * Tab button that swaps its sprite and text objects depending on whether its own page type is the
 * selected one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTab : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private Sprite selectedSprite;
    [SerializeField] private Sprite notSelectedSprite;
    [SerializeField] private GameObject selectedText;
    [SerializeField] private GameObject notSelectedText;

    [SerializeField] private ShopOpener.ShopPage type;

    public void SetState(ShopOpener.ShopPage selectedType)
    {
        // After each call exactly one of the two text objects is active.
        image.sprite = type == selectedType ? selectedSprite : notSelectedSprite;
        selectedText.SetActive(type == selectedType);
        notSelectedText.SetActive(type != selectedType);
    }
}
