/*
 * Builds the shop's bundle list at start, creating one prefab instance for each shop item of type
 * special, normal7 or normal5, and supplies currency sprites to all bundles while enabled.
 * Subclasses can override LoadBundles to change the order or the sprite choice. When the remote
 * ShopType is 1, the list is moved to x = 0 after loading.
 */
using UnityEngine;

public class ShopBundleManagerBase : MonoBehaviour
{
    [SerializeField] protected ShopBundleBase specialBundlePrefab;
    [SerializeField] protected ShopBundleBase normal5BundlePrefab;
    [SerializeField] protected ShopBundleBase normal7BundlePrefab;
    [SerializeField] private CurrencySpriteProvider currencySpriteProvider;

    [SerializeField] protected MainInfo_RemoteConfigData mainInfo_Remote;

    [SerializeField] protected Sprite[] normalSprites;
    [SerializeField] protected Sprite[] specialSprites;

    [SerializeField] private Sprite[] guidSprites;

    private void Start()
    {
        LoadBundles();

        if (mainInfo_Remote.ShopType == 1)
        {
            transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
        }
    }
    protected virtual void OnEnable()
    {
        // The static sprite delegate is registered on enable and removed on disable, so bundle
        // icons resolve only while a manager is enabled.
        ShopBundleBase.GetCurrencySprite += GetCurrencySprite;
    }
    protected virtual void OnDisable()
    {
        ShopBundleBase.GetCurrencySprite -= GetCurrencySprite;
    }

    protected virtual void LoadBundles()
    {
        // Guid sprites alternate by position in the full shop list, counting items that create no
        // bundle: items 0 and 2 get guidSprites[0] and item 1 gets guidSprites[1]. The array needs
        // at least two sprites.
        Sprite sprite = guidSprites[0];
        for (int i = 0; i < MonetizationTools.Shopping.items.Count; i++)
        {
            sprite = i % 2 == 0 ? guidSprites[0] : guidSprites[1];

            if (MonetizationTools.Shopping.items[i].type == "special")
            {
                // Bundles are created in shop list order, and items of other types are skipped.
                Instantiate(specialBundlePrefab, transform).UpdateUI(MonetizationTools.Shopping.items[i], specialSprites[(MonetizationTools.Shopping.items[i].spriteIndex) % specialSprites.Length], sprite);
            }
            else if (MonetizationTools.Shopping.items[i].type == "normal7")
            {
                Instantiate(normal7BundlePrefab, transform).UpdateUI(MonetizationTools.Shopping.items[i], normalSprites[(MonetizationTools.Shopping.items[i].spriteIndex) % normalSprites.Length], sprite);
            }
            else if (MonetizationTools.Shopping.items[i].type == "normal5")
            {
                Instantiate(normal5BundlePrefab, transform).UpdateUI(MonetizationTools.Shopping.items[i], normalSprites[(MonetizationTools.Shopping.items[i].spriteIndex) % normalSprites.Length], sprite);
            }
        }
    }

    private Sprite GetCurrencySprite(CurrencyType type)
    {
        return currencySpriteProvider.GetCurrencySprite(type);
    }


}
