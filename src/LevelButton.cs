/*
 * Renders one map level button from a State value and reports clicks through a static callback
 * that carries the button's level index and state number. UpdateUI stores the state and toggles
 * visibility. Only for states above NotActive does it set the number, sprite, effects, stars, key
 * card and animator flags. AnimateUnlocking and OnUnlockingAnimationEnded run an unlock animation
 * and then restore the idle animation for the stored state.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    [SerializeField] Animator animator = null;
    [SerializeField] Button button = null;
    [SerializeField] TextMeshProUGUI levelNumberText = null;
    [SerializeField] GameObject keyCard = null;
    [SerializeField] GameObject newLevelEffect = null;
    [SerializeField] GameObject extraJobEffect = null;
    [SerializeField] GameObject extraJobStars = null;
    [SerializeField] GameObject[] stars = null;

    int index;
    State state;

    /// <summary>
    /// A single static delegate shared by every button; LevelButtonsManager assigns it rather than
    /// adding to it, so only the last assigned handler receives clicks.
    /// </summary>
    public static Action<int, int> OnClicked;
    public TextMeshProUGUI LevelNumberText => levelNumberText;

    public void UpdateUI(int levelIndex, State state)
    {
        this.state = state;
        index = levelIndex;

        gameObject.SetActive(state.IsEnabled);

        if (state.LevelState > LevelState.NotActive)
        {
            levelNumberText.text = (index + 1).ToString();
            button.image.sprite = state.Sprite;
            button.interactable = state.InterActable;
            animator.enabled = state.IsAnimating;
            newLevelEffect.SetActive(state.LevelState == LevelState.NewLevel);
            extraJobEffect.SetActive(state.LevelState == LevelState.Extra);
            extraJobStars.SetActive(state.LevelState == LevelState.Extra);
            if (state.LevelState == LevelState.NewLevel)
            {
                animator.SetBool("IsNewLevel", true);
            }
            else if (state.LevelState == LevelState.Extra)
            {
                animator.SetBool("IsExtra", true);
            }
            else
            {
                animator.SetBool("IsExtra", false);
                animator.SetBool("IsNewLevel", false);
            }

            for (int i = 0; i < stars.Length; i++)
            {
                // Star i is shown only when the state value equals i + 1, so at most one star
                // object is active; a state value of 2 shows stars[1].
                stars[i].SetActive(state.LevelState == (LevelState)(i + 1));
            }
            keyCard.SetActive(state.KeyCard);
            if (state.KeyCard)
            {
                // Jumps straight to the key card animation state, regardless of which state the
                // bools above selected.
                animator.Play("LevelButton_KeyCard");
            }
        }
    }

    public void OnClick()
    {
        OnClicked.Invoke(index, (int)state.LevelState);
    }

    public void AnimateUnlocking()
    {
        animator.enabled = true;
        animator.SetBool("IsUnlocking", true);
    }

    /// <summary>
    /// Reads the state stored by the last UpdateUI, so UpdateUI must run before the unlock
    /// animation ends.
    /// </summary>
    public void OnUnlockingAnimationEnded()
    {
        animator.SetBool("IsUnlocking", false);
        if (state.LevelState == LevelState.NewLevel)
        {
            animator.SetBool("IsNewLevel", true);
        }
        else
        {
            animator.enabled = false;
        }
    }

    public struct State
    {
        public LevelState LevelState { get; set; }
        public Sprite Sprite { get; set; }
        public bool IsEnabled { get; set; }
        public bool InterActable { get; set; }
        public bool IsAnimating { get; set; }
        public bool KeyCard { get; set; }

    }
}
