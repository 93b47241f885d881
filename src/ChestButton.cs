/*
 * Chest button on the world map. It shows collected keys against required keys, is visible only on
 * the last unlocked world, and runs its animator only once enough keys are collected. Game events
 * start the opening animation and, after the reward is collected, reset and stop the animator.
 */
using UnityEngine;
using TMPro;

public class ChestButton : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI keyCardsCountText;
    [SerializeField] Chest chest;
    [SerializeField] PlayerInfo playerInfo;
    [SerializeField] CurrentWorld currentWorld;
    [SerializeField] Animator animator;
    [SerializeField] GameEvent OpenChestAnimationEvent;
    [SerializeField] GameEvent OnChestRewardCollectedEvent;

    void OnEnable()
    {
        playerInfo.OnKeyCardsChanged += SetKeyCardsCountText;
        OpenChestAnimationEvent.Register(AnimateOpeningChest);
        OnChestRewardCollectedEvent.Register(OnChestRewardCollected);

        SetKeyCardsCountText();

        // Deactivating here calls OnDisable at once, which removes the subscriptions just added.
        gameObject.SetActive(currentWorld.CurrentWorldNumber == currentWorld.LastUnlockedWorld);

        // Checking activeSelf keeps the animator off when the line above hid the button.
        animator.enabled = playerInfo.Keys >= playerInfo.RequiredKeys && gameObject.activeSelf;
    }

    void OnDisable()
    {
        playerInfo.OnKeyCardsChanged -= SetKeyCardsCountText;
        OpenChestAnimationEvent.UnRegister(AnimateOpeningChest);
        OnChestRewardCollectedEvent.UnRegister(OnChestRewardCollected);
    }

    void AnimateOpeningChest()
    {
        animator.Play("Chest_Opening", -1, 0);
    }

    public void OnChestRewardCollected()
    {
        // Rebind returns the animated properties to their default state before the animator is
        // switched off.
        animator.Rebind();
        animator.enabled = false;
    }

    public void SetKeyCardsCountText()
    {
        keyCardsCountText.text = $"{playerInfo.Keys}/{playerInfo.RequiredKeys}";
    }
}
