/*
 * Shop entry for one booster. It shows the booster's lock state, name, price and owned count, and
 * adds three boosters either for the price through InternalShoppingManager or for free during the
 * map tutorial. Purchase results come back through ShoppingCallback, which refreshes the count on
 * success and switches the shop to the gems page on failure.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopBooster : MonoBehaviour
{
    private const int purchaseAmount = 3;

    [SerializeField] private Booster booster;

    [SerializeField] private Image image;
    [SerializeField] private Sprite lockSprite;
    [SerializeField] private Image backgroundImage;
    [SerializeField] private TextMeshProUGUI nameText;
    [SerializeField] private LocalizationParamsManager ownedCountLocalParams;
    [SerializeField] private TextMeshProUGUI priceText;
    [SerializeField] private BackgroundSprite backgroundSprite;

    [SerializeField] private GameObject freePurchaseButton;

    [SerializeField] private ShopWindowBase shopWindowController;
    [SerializeField] private BoosterWindowsManager boosterWindowsManager;
    [SerializeField] private InternalShoppingManager internalShoppingManager;

    private void OnEnable()
    {
        // The free button appears only while the map tutorial runs, and only for the NoBurn
        // booster.
        freePurchaseButton.SetActive(MapTutorialManager.IsTutorialRunning&&booster.Type ==CurrencyType.NoBurn);

        if (booster.IsLocked)
        {
            backgroundImage.sprite = backgroundSprite.Locked;
            image.sprite = lockSprite;
        }
        else
        {
            backgroundImage.sprite = backgroundSprite.UnLocked;
            image.sprite = booster.Sprite;
        }

        nameText.text = booster.LocalizedBoosterName;
        priceText.text = booster.Price.ToString();
        SetOwnedText();
    }

    public void BuyBooster()
    {
        // The internal manager reports the outcome to ShoppingCallback, and the boosters and owned
        // count are updated there rather than here.
        internalShoppingManager.Purchase(booster.Price, ShoppingCallback);
    }

    public void BuyFreeBooster()
    {
        // The free grant skips the price. The button is then hidden, so it can be used once per
        // enable.
        booster.Add(purchaseAmount, true);
        SetOwnedText();
        freePurchaseButton.SetActive(false);
    }

    /// <summary>
    /// A false result sends the shop to the gems page and adds no boosters.
    /// </summary>
    public void ShoppingCallback(bool result)
    {
        if (result)
        {
            booster.Add(purchaseAmount, true);
            SetOwnedText();
            // The flying currency effect plays only in the World scene; in other scenes the
            // updated count text is the only feedback.
            if (LoadingManager.currentScene == GameScene.World)
            {
                FlyingCurrenciesController.Instance.FlyOne(booster.Type, transform.position);
            }
        }
        else
        {
            shopWindowController.GoGemsPage();
        }
    }

    public void OpenBoosterWindow()
    {
        // The description window cannot be opened while the map tutorial runs.
        if (MapTutorialManager.IsTutorialRunning)
        {
            return;
        }

        boosterWindowsManager.OpenDescriptionWindow(booster);
    }

    public void SetOwnedText()
    {
        ownedCountLocalParams.SetParameterValue("Value", booster.Count.ToString());
    }

    /// <summary>
    /// Inspector pair holding the background sprites for the locked and unlocked states.
    /// </summary>
    [System.Serializable]
    private struct BackgroundSprite
    {
        [SerializeField] private Sprite locked;
        [SerializeField] private Sprite unLocked;
        public Sprite Locked => locked;
        public Sprite UnLocked => unLocked;
    }
}
