/*
 * Works as a reduced level button with no key card, extra job or unlock animation handling.
 * UpdateUI stores the index and state and hides the button when it is disabled. For states above
 * NotActive, it sets the number, sprite, interactivity, the new-level effect and a single star.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelButton_Event : MonoBehaviour
{
    [SerializeField] Animator animator = null;
    [SerializeField] Button button = null;
    [SerializeField] TextMeshProUGUI levelNumberText = null;
    [SerializeField] GameObject newLevelEffect = null;
    [SerializeField] GameObject[] stars = null;

    int index;
    State state;

    /// <summary>
    /// Kept separate from LevelButton.OnClicked; clicks report the stored index and state number to
    /// whatever handler is assigned here.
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

            if (state.LevelState == LevelState.NewLevel)
                animator.SetBool("IsNewLevel", true);
            else
                animator.SetBool("IsNewLevel", false);

            for (int i = 0; i < stars.Length; i++)
            {
                // As on the main button, only the star at the state value minus one is shown.
                stars[i].SetActive(state.LevelState == (LevelState)(i + 1));
            }
        }

    }

    public void OnClick()
    {
        OnClicked.Invoke(index, (int)state.LevelState);
    }

    public struct State
    {
        public LevelState LevelState { get; set; }
        public Sprite Sprite { get; set; }
        public bool IsEnabled { get; set; }
        public bool InterActable { get; set; }
        public bool IsAnimating { get; set; }

    }


}
