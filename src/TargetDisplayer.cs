/*
 * Shows the level goal popup before play: Start freezes time, fills the goal, limit and secondary
 * limit texts and sprites, then triggers the popup's open animation. OnMenuOpened launches flying
 * icons from the popup toward tagged HUD icons, and the goal icon's callback calls StartGame,
 * which restores time and raises the start and HUD events. Sub-levels in the excluded list skip
 * the popup and call StartGame right away.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using TMPro;

public class TargetDisplayer : MonoBehaviour
{
	/// <summary>
	/// Sub-levels listed here start play with no goal popup.
	/// </summary>
	[SerializeField]
	private List<SubLevel> ExcludedSubLevels;

	[SerializeField]
	private GameEvent StartGameEvent;

	[SerializeField]
	private GameEvent ShowLevelGoalEvent;

	[SerializeField]
	private GameEvent ShowSecondaryLimitEvent;

	[SerializeField]
	private Animator animator;

	[SerializeField]
	private FlyingObject flyingObjectPrefab;

	[Header("UI Elements")]
	[SerializeField]
	private GameObject secondaryLimitGroup;

	[SerializeField]
	private GameObject delimiter;

	[SerializeField]
	private Image goalTypeImage;

	[SerializeField]
	private Image limitImage;

	[SerializeField]
	private TextMeshProUGUI limitText;

	[SerializeField]
	private Image secondaryLimitImage;

	[SerializeField]
	private Localize goalText;

	[SerializeField]
	private LocalizationParamsManager goalAmountLocalizationParamsManager;

	[SerializeField]
	private TextMeshProUGUI secondaryLimitText;

	[Header("Localized Strings")]
	[SerializeField]
	private LocalizedString coinText;

	[SerializeField]
	private LocalizedString dishText;

	[SerializeField]
	private LocalizedString likeText;

	[SerializeField]
	private LocalizedString noBurnText;

	[SerializeField]
	private LocalizedString noTrashText;

	[SerializeField]
	private LocalizedString noUnhappyCustomerText;

	[Header("Goal Sprites")]
	[SerializeField]
	private Sprite coinSprite;

	[SerializeField]
	private Sprite dishSprite;

	[SerializeField]
	private Sprite likeSprite;

	[Header("Limit Sprites")]
	[SerializeField]
	private Sprite timeLimitSprite;

	[SerializeField]
	private Sprite customerLimitSprite;

	[Header("Secondary Limit Sprites")]
	[SerializeField]
	private Sprite noBurnSprite;

	[SerializeField]
	private Sprite noTrashSprite;

	[SerializeField]
	private Sprite noUnhappyCustomerSprite;

	private void Start()
	{
		// Excluded sub-levels start before time is ever frozen.
		if (ExcludedSubLevels.Contains(LevelManager.Instance.CurrentSubLevel))
		{
			StartGame();
			return;
		}
		// Anything driven by scaled time stays frozen until StartGame sets the scale back to 1.
		Time.timeScale = 0f;
		// A goal type without a case leaves the text term and sprite as set in the scene.
		switch (LevelManager.Instance.CurrentGoalType)
		{
		case SubLevel.GoalType.coins:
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
		// Fills the GOALAMOUNT placeholder of the goal's localized term with the sub-level's goal
		// amount.
		goalAmountLocalizationParamsManager.SetParameterValue("GOALAMOUNT", LevelManager.Instance.CurrentSubLevel.GoalAmount.ToString(), true);
		// Any limit type other than time is shown as a customer limit.
		if (LevelManager.Instance.CurrentSubLevel.MyLimitType == SubLevel.LimitType.time)
		{
			limitText.text = LevelManager.Instance.CurrentSubLevel.TimeLimit.ToString();
			limitImage.sprite = timeLimitSprite;
		}
		else
		{
			limitText.text = LevelManager.Instance.CurrentSubLevel.CustomerLimit.ToString();
			limitImage.sprite = customerLimitSprite;
		}
		// None hides both the secondary group and the delimiter beside it; each other case shows
		// both.
		switch (LevelManager.Instance.CurrentSubLevel.MySecondaryLimitType)
		{
		case SubLevel.SecondaryLimitType.none:
			secondaryLimitGroup.SetActive(false);
			delimiter.SetActive(false);
			break;
		case SubLevel.SecondaryLimitType.noBurn:
			secondaryLimitGroup.SetActive(true);
			delimiter.SetActive(true);
			secondaryLimitText.text = noBurnText.ToString();
			secondaryLimitImage.sprite = noBurnSprite;
			break;
		case SubLevel.SecondaryLimitType.noTrash:
			secondaryLimitGroup.SetActive(true);
			delimiter.SetActive(true);
			secondaryLimitText.text = noTrashText.ToString();
			secondaryLimitImage.sprite = noTrashSprite;
			break;
		case SubLevel.SecondaryLimitType.noUnhappyCustomer:
			secondaryLimitGroup.SetActive(true);
			delimiter.SetActive(true);
			secondaryLimitText.text = noUnhappyCustomerText.ToString();
			secondaryLimitImage.sprite = noUnhappyCustomerSprite;
			break;
		}
		// The popup's open animation starts here even though time is frozen.
		animator.SetTrigger("Open");
	}

	/// <summary>
	/// Public entry after the popup opens; here the goal sprite is chosen from
	/// CurrentSubLevel.MyGoalType, while Start chose it from LevelManager.CurrentGoalType.
	/// </summary>
	public void OnMenuOpened()
	{
		Sprite goalSprite = null;
		switch (LevelManager.Instance.CurrentSubLevel.MyGoalType)
		{
		case SubLevel.GoalType.coins:
			goalSprite = coinSprite;
			break;
		case SubLevel.GoalType.likes:
			goalSprite = likeSprite;
			break;
		case SubLevel.GoalType.dishes:
			goalSprite = dishSprite;
			break;
		}
		// An object tagged GoalIcon must exist, since FindWithTag gives null otherwise; the
		// StartGame callback goes only on this goal icon, so play starts through this one.
		flyingObjectPrefab.Create(LevelManager.Instance.OnTopCanvas, goalTypeImage.transform.position, GameObject.FindWithTag("GoalIcon").transform, delegate
		{
			StartGame();
		}).GetComponent<Image>().sprite = goalSprite;
		if (LevelManager.Instance.CurrentSubLevel.MySecondaryLimitType != SubLevel.SecondaryLimitType.none)
		{
			Sprite secondaryLimitSprite = null;
			switch (LevelManager.Instance.CurrentSubLevel.MySecondaryLimitType)
			{
			case SubLevel.SecondaryLimitType.noBurn:
				secondaryLimitSprite = noBurnSprite;
				break;
			case SubLevel.SecondaryLimitType.noUnhappyCustomer:
				secondaryLimitSprite = noUnhappyCustomerSprite;
				break;
			case SubLevel.SecondaryLimitType.noTrash:
				secondaryLimitSprite = noTrashSprite;
				break;
			}
			// The secondary icon gets a null callback, so it has no effect on when play starts;
			// this needs an object tagged SecondaryLimitIcon.
			flyingObjectPrefab.Create(LevelManager.Instance.OnTopCanvas, secondaryLimitImage.transform.position, GameObject.FindWithTag("SecondaryLimitIcon").transform, null).GetComponent<Image>().sprite = secondaryLimitSprite;
		}
	}

	/// <summary>
	/// Time is restored before the events are raised, so their listeners run with the normal time
	/// scale.
	/// </summary>
	private void StartGame()
	{
		Time.timeScale = 1f;
		StartGameEvent.Raise();
		ShowLevelGoalEvent.Raise();
		ShowSecondaryLimitEvent.Raise();
	}
}
