/*
 * Fills the level window's target panel from the current sub level each time LevelWindow calls
 * OnEnabled. The goal type picks a localization term and a sprite, and the goal amount is passed
 * into that term as the GOALAMOUNT parameter. The limit type chooses between showing the time and
 * the customer count. The secondary limit group is visible only when the sub level has a secondary
 * limit.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current sub level's targets in the level window: the goal and its amount, the time
/// or customer limit, and the secondary limit when there is one. Same texts and sprites as the
/// kitchen's TargetDisplayer.
/// </summary>
public class LevelWindow_TargetsManager : MonoBehaviour
{
    [Header("UI Elements")]
    [SerializeField] GameObject secondaryLimitGroup;
    [SerializeField] Image goalTypeImage;
    [SerializeField] Image limitImage;
    [SerializeField] TextMeshProUGUI limitText;
    [SerializeField] Image secondaryLimitImage;
    [SerializeField] Localize goalText;
    [SerializeField] LocalizationParamsManager goalAmountLocalizationParamsManager;
    [SerializeField] TextMeshProUGUI secondaryLimitText;

    [Header("Localized Strings")]
    [SerializeField] LocalizedString coinText;
    [SerializeField] LocalizedString dishText;
    [SerializeField] LocalizedString likeText;
    [SerializeField] LocalizedString noBurnText;
    [SerializeField] LocalizedString noTrashText;
    [SerializeField] LocalizedString noUnhappyCustomerText;

    [Header("Goal Sprites")]
    [SerializeField] Sprite coinSprite;
    [SerializeField] Sprite dishSprite;
    [SerializeField] Sprite likeSprite;

    [Header("Limit Sprites")]
    [SerializeField] Sprite timeLimitSprite;
    [SerializeField] Sprite customerLimitSprite;

    [Header("Secondary Limit Sprites")]
    [SerializeField] Sprite noBurnSprite;
    [SerializeField] Sprite noTrashSprite;
    [SerializeField] Sprite noUnhappyCustomerSprite;

    //called by LevelWindow when it opens, after the current level is set.
    public void OnEnabled(CurrentLevelHolder currentLevel)
    {
        SubLevel subLevel = currentLevel.CurrentSubLevel;

        switch (subLevel.MyGoalType)
        {
            case SubLevel.GoalType.coins:
                // The goal gets a term (mTerm) rather than finished text, so its Localize
                // component translates it and fills in the amount parameter set below.
                goalText.SetTerm(coinText.mTerm);
                goalTypeImage.sprite = coinSprite;
                break;
            case SubLevel.GoalType.dishes:
                goalText.SetTerm(dishText.mTerm);
                goalTypeImage.sprite = dishSprite;
                break;
            case SubLevel.GoalType.likes:
                goalText.SetTerm(likeText.mTerm);
                goalTypeImage.sprite = likeSprite;
                break;
        }
        // The parameter belongs to whichever goal term was set above; a goal of 500 coins, for
        // example, fills GOALAMOUNT with "500".
        goalAmountLocalizationParamsManager.SetParameterValue("GOALAMOUNT", subLevel.GoalAmount.ToString(), true);

        // Every limit type other than time shows the customer limit, so only time needs its own
        // branch.
        if (subLevel.MyLimitType == SubLevel.LimitType.time)
        {
            limitText.text = subLevel.TimeLimit.ToString();
            limitImage.sprite = timeLimitSprite;
        }
        else
        {
            limitText.text = subLevel.CustomerLimit.ToString();
            limitImage.sprite = customerLimitSprite;
        }

        // Visibility is set before the switch. With none, the group is hidden and its text and
        // sprite are left as they were.
        secondaryLimitGroup.SetActive(subLevel.MySecondaryLimitType != SubLevel.SecondaryLimitType.none);
        switch (subLevel.MySecondaryLimitType)
        {
            case SubLevel.SecondaryLimitType.noBurn:
                // The secondary limit text is set straight from the LocalizedString, because it
                // takes no parameter.
                secondaryLimitText.text = noBurnText.ToString();
                secondaryLimitImage.sprite = noBurnSprite;
                break;
            case SubLevel.SecondaryLimitType.noTrash:
                secondaryLimitText.text = noTrashText.ToString();
                secondaryLimitImage.sprite = noTrashSprite;
                break;
            case SubLevel.SecondaryLimitType.noUnhappyCustomer:
                secondaryLimitText.text = noUnhappyCustomerText.ToString();
                secondaryLimitImage.sprite = noUnhappyCustomerSprite;
                break;
        }
    }
}
