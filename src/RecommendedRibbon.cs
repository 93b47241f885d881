/*
 * Places a ribbon at the price position of the cheapest upgrade that is unlocked and whose price
 * is not -1, and hides its first child when no upgrade qualifies. Awake registers two GameEvent
 * handlers. The first upgradables-loaded event takes the display list from the populator and does
 * the first placement one frame later. Each upgrade-applied event then picks again at once. Both
 * paths share upgradeDisplays and cheapestItem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RecommendedRibbon : MonoBehaviour
{
    [SerializeField] private UpgradePopulator upgradePopulator;
    [SerializeField] private GameEvent upgradeAppliedEvent, upgradablesLoadedEvent;
    private List<UpgradeDisplay> upgradeDisplays;

    private UpgradeDisplay cheapestItem;

    private void Awake()
    {
        upgradeAppliedEvent.Register(UpdateState);
        upgradablesLoadedEvent.Register(OnUpgradablesLoaded);
    }

    private void OnDestroy()
    {
        upgradeAppliedEvent.UnRegister(UpdateState);
        upgradablesLoadedEvent.UnRegister(OnUpgradablesLoaded);
    }

    private void OnUpgradablesLoaded()
    {
        StartCoroutine(OnUpgradablesLoadedCoroutine());
    }

    private IEnumerator OnUpgradablesLoadedCoroutine()
    {
        // Unregistering here means only the first loaded event is handled, so later raises do not
        // start the coroutine again.
        upgradablesLoadedEvent.UnRegister(OnUpgradablesLoaded);
        upgradeDisplays = upgradePopulator.UpgradeDisplays;
        UpdateCheapestItem();
        if(cheapestItem == null)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        else{
            // Only the visible case waits a frame before showing and moving the ribbon; the empty
            // case hides it at once.
            yield return null;
            transform.GetChild(0).gameObject.SetActive(true);
            transform.position = cheapestItem.pricePosition;
        }
    }

    private void UpdateCheapestItem()
    {
        // Reads upgradeDisplays, which only the load coroutine sets, so the loaded event must
        // arrive before UpdateState runs. Prices [50, -1, 30] on unlocked items give candidates 50
        // and 30.
        var upgradesWhichCanBeBought = upgradeDisplays.FindAll(x => !x.IsLocked && x.CurrentPrice != -1);
        if(upgradesWhichCanBeBought.Count > 0){
            cheapestItem = upgradesWhichCanBeBought[0];
            for(int i=1; i<upgradesWhichCanBeBought.Count; i++)
            {
                // The strict comparison keeps the earlier item on a tie, so equal prices favour
                // list order.
                if(upgradesWhichCanBeBought[i].CurrentPrice < cheapestItem.CurrentPrice){
                    cheapestItem = upgradesWhichCanBeBought[i];
                }
            }
        }
        else
        {
            cheapestItem = null;
        }
    }

    private void UpdateState()
    {
        UpdateCheapestItem();
        if(cheapestItem == null)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        else{
            transform.GetChild(0).gameObject.SetActive(true);
            transform.position = cheapestItem.pricePosition;
        }
    }
}
