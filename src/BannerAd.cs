/*
 * Asks the selected AdEngine to show a banner in this RectTransform whenever the object is
 * enabled. Awake clears rectTransform, so the first OnEnable, which runs before Start, returns
 * early. Start then fetches the RectTransform and calls OnEnable itself, and every later re-enable
 * shows the banner again.
 */
using System;
using UnityEngine;
using ScriptableObjectDropdown;

public class BannerAd : MonoBehaviour
{
    [NonSerialized] RectTransform rectTransform;
    
    [ScriptableObjectDropdown] public AdEngine adEngine;
    [SerializeField] string zoneId;

    private void showBanner()
    {
        if (rectTransform == null)
            return;
        Debug.Log("dddddddddddddddddddddddddddddddddd");
        if (adEngine != null)
        {
            Debug.Log("dddddddddddddddddddddddddddddddddd1");
            adEngine.showBanner(rectTransform, zoneId,this);
        }
        else
        {
            Debug.LogError("Please select one AdEngine");
        }
    }

    void Awake()
    {
        rectTransform = null;
    }
    private void OnEnable()
    {
        showBanner();
    }

    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        OnEnable();
    }
}
