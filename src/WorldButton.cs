/*
 * Moves the player between worlds. Going forward needs enough keys; on the first entry into a new
 * world, that world is unlocked, its levels unlocked and an analytics event sent, then the
 * tutorial event is raised and the world scene reloads. Without enough keys, another window's
 * event is raised instead. Going back only decrements the world number and reloads.
 */
using UnityEngine;

public class WorldButton : MonoBehaviour
{
    [SerializeField] private CurrentWorld currentWorld = default;

    [SerializeField] private GameEvent OpenNewWindowEvent = default;

    [SerializeField] private PlayerInfo playerInfo = default;

    [SerializeField] private GameEvent GoNextTutorialEvent = default;

    [SerializeField] private LevelUnlocker levelUnlocker = default;

    [SerializeField] private CurrencyProvider currencyProvider = default;

    /// <summary>
    /// Entering needs AllKeys of at least LevelList.count × current world number, e.g. 240 keys to
    /// leave world 2 at 120 per world.
    /// </summary>
    public void GoNextWorld()
    {
        if (playerInfo.AllKeys >= LevelList.count * currentWorld.CurrentWorldNumber)
        {
            // Only the first move past the last unlocked world unlocks anything; moving into a
            // world already unlocked just changes the current number.
            if (currentWorld.CurrentWorldNumber == currentWorld.LastUnlockedWorld)
            {
                currentWorld.LastUnlockedWorld++;

                levelUnlocker.UnlockLevels();

                SendAnalyticEvent(currentWorld, currencyProvider);
            }

            currentWorld.CurrentWorldNumber++;

            GoNextTutorialEvent.Raise();
            
            LoadingManager.LoadScene(GameScene.World);

        }
        else
        {
            OpenNewWindowEvent.Raise();
        }
    }

    public void GoPreviousWorld()
    {
        currentWorld.CurrentWorldNumber--;

        LoadingManager.LoadScene(GameScene.World);
    }

    /// <summary>
    /// Builds a string such as "_WN.3_RAG.50_RAC.1200" from the last unlocked world and the gem and
    /// coin counts.
    /// </summary>
    public static void SendAnalyticEvent(CurrentWorld currentWorld, CurrencyProvider currencyProvider)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append("_WN.").Append(currentWorld.LastUnlockedWorld).Append("_RAG.").Append(currencyProvider.GetCurrency(CurrencyType.Gem).Count).Append("_RAC.").Append(currencyProvider.GetCurrency(CurrencyType.Coin).Count);

        HappyAnalyticEvents.Firebase_ExtraInfo("worldOpen", sb.ToString());
    }
}
