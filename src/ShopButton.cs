/*
 * Shop button whose particle and notification mark follow remote settings. A click opens the
 * bundles page; during the tutorial at level index 12 it opens the boosters page instead.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour
{
    [SerializeField] private ShopOpener shopOpener;
    [SerializeField] private MainInfo_RemoteConfigData mainInfo_Remote;

    [SerializeField] private GameObject particle;
    [SerializeField] private GameObject mark;

    /// <summary>
    /// Static, so after one click the mark stays hidden on every ShopButton while the app runs.
    /// </summary>
    private static bool isClicked = false;

    private void Awake()
    {
        particle.SetActive(mainInfo_Remote.ShopButtonParticle);
        mark.SetActive(mainInfo_Remote.ShopButtonMark && !isClicked);
    }

    public void OnClick()
    {
        isClicked = true;
        mark.SetActive(false);

        if (!MapTutorialManager.IsTutorialRunning)
        {
            shopOpener.OpenBundlesPage("ShopButton");
        }
        else
        {
            // During the tutorial, level index 12 opens boosters and every other level opens
            // bundles; both pass "Tutorial" as the source.
            if (PlayerInfo.LevelIndex == 12)
            {
                shopOpener.OpenBoostersPage("Tutorial");
            }
            else
            {
                shopOpener.OpenBundlesPage("Tutorial");
            }
        }
    }
}
