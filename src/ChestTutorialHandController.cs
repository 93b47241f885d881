/*
 * Shows a pointing hand over the chest when the player has enough keys and the map tutorial is not
 * running. It checks half a second after enabling and again whenever the chest unlocks, and
 * clicking the chest hides it.
 */
using UnityEngine;

public class ChestTutorialHandController : MonoBehaviour
{
    [SerializeField] GameObject tutorialHand;
    [SerializeField] PlayerInfo playerInfo;
    [SerializeField] GameEvent OnChestUnlocked;
    [SerializeField] GameEvent OnChestButtonClicked;

    void OnEnable()
    {
        // Delayed by 0.5 s of scaled game time through Invoke.
        Invoke(nameof(SetState), 0.5f);
        OnChestUnlocked.Register(SetState);
        OnChestButtonClicked.Register(Disable);
    }

    void OnDisable()
    {
        OnChestUnlocked.UnRegister(SetState);
        OnChestButtonClicked.UnRegister(Disable);
    }

    void Disable()
    {
        tutorialHand.SetActive(false);
    }

    void SetState()
    {
        tutorialHand.SetActive(playerInfo.Keys >= playerInfo.RequiredKeys && !MapTutorialManager.IsTutorialRunning);
    }
}
