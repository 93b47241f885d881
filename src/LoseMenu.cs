/*
 * Loss popup that LevelManager.LevelLost opens. Before opening it writes the coins earned, score
 * and goal into the text and localization parameters and picks sprites for the goal type and the
 * secondary limit.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu that shows up when you lose
/// </summary>
public class LoseMenu : PopupMenu
{
    [SerializeField] private Image goalImage;
    [SerializeField] private Image secondaryLimitImage;
    [SerializeField] private Image secondaryLimitStateImage;
    [SerializeField] private GameObject secondaryLimitGroup;
    [SerializeField] private TextMeshProUGUI rewardText;
    [SerializeField] I2.Loc.LocalizationParamsManager localizationParamsManager;
    [Header("Goal sprites")]
    [SerializeField] private Sprite dishSprite;
    [SerializeField] private Sprite likeSprite;
    [SerializeField] private Sprite coinSprite;
    [Header("Secondary limit sprites")]
    [SerializeField] private Sprite noBurnSprite;
    [SerializeField] private Sprite noTrashSprite;
    [SerializeField] private Sprite noUnhappyCustomersSprite;
    [Header("Secondary limit state sprites")]
    [SerializeField] private Sprite checkmarkSprite;
    [SerializeField] private Sprite xmarkSprite;

    /// <summary>
    /// The reward shown is coins plus combo coins, read from the LevelManager singleton, so that
    /// singleton must exist when this is called; scoreCount and goalAmount only feed the
    /// localization parameters.
    /// </summary>
    public void Open(int scoreCount, int goalAmount, bool isBecauseOfSecondaryLimit)
    {
        rewardText.text = (LevelManager.Instance.MyScoreManager.CoinsEarned + LevelManager.Instance.MyScoreManager.ComboCoinsEarned).ToString();
        localizationParamsManager.SetParameterValue("Score", scoreCount.ToString(), true);
        localizationParamsManager.SetParameterValue("Goal", goalAmount.ToString(), true);

        // A goal type not listed keeps whatever sprite the image already had.
        switch (LevelManager.Instance.CurrentGoalType)
        {
            case SubLevel.GoalType.coins:
                goalImage.sprite = coinSprite;
                break;
            case SubLevel.GoalType.likes:
                goalImage.sprite = likeSprite;
                break;
            case SubLevel.GoalType.dishes:
                goalImage.sprite = dishSprite;
                break;
        }

        switch (LevelManager.Instance.CurrentSubLevel.MySecondaryLimitType)
        {
            // With no secondary limit the whole group is hidden, though the state image below is
            // still set.
            case SubLevel.SecondaryLimitType.none:
                secondaryLimitGroup.SetActive(false);
                break;
            case SubLevel.SecondaryLimitType.noBurn:
                secondaryLimitGroup.SetActive(true);
                secondaryLimitImage.sprite = noBurnSprite;
                break;
            case SubLevel.SecondaryLimitType.noTrash:
                secondaryLimitGroup.SetActive(true);
                secondaryLimitImage.sprite = noTrashSprite;
                break;
            case SubLevel.SecondaryLimitType.noUnhappyCustomer:
                secondaryLimitGroup.SetActive(true);
                secondaryLimitImage.sprite = noUnhappyCustomersSprite;
                break;
        }

        // An X when the loss came from breaking the secondary limit, otherwise a checkmark.
        secondaryLimitStateImage.sprite = isBecauseOfSecondaryLimit ? xmarkSprite : checkmarkSprite;

        Open();
    }
}
