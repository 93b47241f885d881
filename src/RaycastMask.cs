using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Raycast filter of a full-screen overlay (the tutorial's background): it catches every click
/// except those on its clickable images, which go through to what lies under them. With
/// alwaysAllowInput every click goes through.
/// </summary>
public class RaycastMask : MonoBehaviour, ICanvasRaycastFilter
{
    /// <summary>
    /// clickable[i] belongs to images[i]; the two lists have the same length.
    /// </summary>
    public List<Image> images = new List<Image>();
    public List<bool> clickable = new List<bool>();
    public bool alwaysAllowInput;

    /// <summary>
    /// True when the overlay takes the click at this point, false when it lets it through.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        if (alwaysAllowInput)
        {
            return false;
        }
        for (int i = 0; i < images.Count; i++)
        {
            if (clickable[i] && images[i].gameObject.activeInHierarchy && RectTransformUtility.RectangleContainsScreenPoint(images[i].rectTransform, screenPoint, eventCamera))
            {
                return false;
            }
        }
        return true;
    }
}
