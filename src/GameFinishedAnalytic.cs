/*
 * On Start, sends a one-time "GameFinished" Firebase event when the player reaches the last level,
 * guarded by a persisted flag that defaults to true.
 */
using System.Text;
using UnityEngine;

public class GameFinishedAnalytic : MonoBehaviour
{
    [SerializeField] int totalLevelCount;

    public CurrencyProvider currencyProvider;

    bool SendGameFinishedAnalytic
    {
        get => PlayerPrefsX.GetBool("SendGameFinishedAnalytic", true);
        set => PlayerPrefsX.SetBool("SendGameFinishedAnalytic", value);
    }

    private void Start()
    {
        if (PlayerInfo.LevelIndex == totalLevelCount - 1 && SendGameFinishedAnalytic)
        {
            SendAnalyticEvent();
            // Clearing the flag keeps later visits to the last level from resending; the flag is
            // re-armed once the level index reaches totalLevelCount.
            SendGameFinishedAnalytic = false;
        }

        if (PlayerInfo.LevelIndex == totalLevelCount)
        {
            SendGameFinishedAnalytic = true;
        }
    }


    public void SendAnalyticEvent()
    {
        StringBuilder eventName = new StringBuilder();
        // With totalLevelCount 200, the event fires at index 199 and the info reads
        // "_L.200_RAG.<gems>_RAC.<coins>".
        eventName.Append("_L.").Append(PlayerInfo.LevelIndex + 1); // because current level index is not incremented yet.
        eventName.Append("_RAG.").Append(currencyProvider.GetCurrency(CurrencyType.Gem).Count);
        eventName.Append("_RAC.").Append(currencyProvider.GetCurrency(CurrencyType.Coin).Count);

        HappyAnalyticEvents.Firebase_ExtraInfo("GameFinished", eventName.ToString());
    }
}
