/*
 * Holds the icon, title and description widgets of a native banner; setContent fills all three at
 * once when TapsellEngine receives a banner.
 */
using UnityEngine;

using RTLTMPro;

public class TapsellNativeBannerPrefab : MonoBehaviour
{

    [SerializeField] UnityEngine.UI.RawImage Icon;

    [SerializeField] RTLTextMeshPro headerText;

    [SerializeField] RTLTextMeshPro descriptionText;

    public void setContent(Texture2D texture, string header, string description)
    {
        Icon.texture = texture;
        headerText.text = header;
        descriptionText.text = description;
    }

}
