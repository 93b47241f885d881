/*
 * One entry in the world list, whose zero-based sibling index equals its world number minus one.
 * OnEnable localizes the name and decides whether the enter button shows, and SetUI fills in the
 * sprite, star count and lock panel. OnClick switches to that world, unlocking it first if it is
 * the next locked one.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WorldItem : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI worldNameText = default;

    [SerializeField] private TextMeshProUGUI starsCountText = default;

    [SerializeField] GameObject lockedPanel = default;

    [SerializeField] private CurrentWorld currentWorld = default;

    [SerializeField] private PlayerInfo playerInfo = default;

    [SerializeField] private GameObject enterButton = default;

    [SerializeField] private CurrencyProvider currencyProvider = default;

    [SerializeField] private LevelUnlocker levelUnlocker = default;

    private int index;
    
    private Image myImage;
    /// <summary>
    /// Looks up the Image on first use and caches it.
    /// </summary>
    private Image MyImage => myImage ? myImage : myImage = GetComponent<Image>();

    private void OnEnable()
    {
        index = transform.GetSiblingIndex();
        worldNameText.text = new LocalizedString("UI/WorldName_" + (index + 1)).ToString();

        bool canEnter = false;
        
        // The next locked world can be entered only with enough keys, e.g. with LastUnlockedWorld
        // 2 and 120 levels per world, item 2 needs 240 keys.
        if (index == currentWorld.LastUnlockedWorld)
        {
            canEnter = playerInfo.AllKeys >= LevelList.count * currentWorld.LastUnlockedWorld;
        }

        // The button is hidden for the current world and shown for any earlier unlocked world, or
        // for the next one once it can be entered.
        bool shouldActivateEnter = (index != currentWorld.CurrentWorldNumber - 1) && ((index < currentWorld.LastUnlockedWorld) || canEnter);

        enterButton.SetActive(shouldActivateEnter);
    }

    public void SetUI(Sprite sprite, int starsCount, bool isLocked)
    {
        MyImage.sprite = sprite;
        
        starsCountText.text = starsCount + "/" + LevelList.count;

        lockedPanel.SetActive(isLocked);
    }

    public void OnClick()
    {
        // Clicking the current world does nothing.
        if (currentWorld.CurrentWorldNumber != index + 1)
        {
            currentWorld.CurrentWorldNumber = index + 1;

            if (currentWorld.LastUnlockedWorld == index)
            {
                currentWorld.LastUnlockedWorld++;
                
                levelUnlocker.UnlockLevels();
                
                WorldButton.SendAnalyticEvent(currentWorld, currencyProvider);
            }

            LoadingManager.LoadScene(GameScene.World);
        }
    }
}
