/*
 * Shows the score against the level goal, the combo bar and timer, and the goal and limit icons,
 * fed by a ScoreManager. Each score change restarts a coroutine that counts the shown number and
 * the bar toward the new score over timeToUpdateScore seconds, and the count stands still while
 * the level is paused. A combo plays a clip, shows a pooled effect at the customer and refreshes
 * the score, while LateUpdate redraws the combo bar every frame. The goal icon and the secondary
 * limit icon stay hidden until their show events fire.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScoreDisplay : MonoBehaviour
{
    [SerializeField]
    private ScoreManager myScoreManager;
    [Header("Canvas stuff")]
    [SerializeField]
    private GameObject[] comboBarFills;
    [SerializeField]
    private Image comboTimerImage;
    [SerializeField]
    private TextMeshProUGUI scoreText;
    [SerializeField]
    private RectTransform scoreBar;
    [SerializeField]
    private Image goalTypeImage;
    [SerializeField]
    private Image limitImage;
    [SerializeField]
    private Image secondaryLimitImage;
    [SerializeField]
    private ComboEffect comboEffectPrefab;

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

    [Header("Audio")]
    [SerializeField]
    private SimpleAudioEvent[] comboAudioClips;

    [Header("Other")]
    [SerializeField]
    private float timeToUpdateScore;
    [SerializeField]
    private Animation scoreIconAnimation;

        [Header("Events")]
    [SerializeField]
    private GameEvent ShowLevelGoalEvent;
    [SerializeField]
    private GameEvent ShowSecondaryLimitEvent;

    /// <summary>
    /// Time.time until which a just-finished full combo keeps every bar lit.
    /// </summary>
    private float fullComboTime;
    /// <summary>
    /// The score currently on screen. It is kept between count-ups, so a restarted count-up begins
    /// from what is shown.
    /// </summary>
    private float displayedScore;

    private void Awake()
    {
        myScoreManager.ComboAchievedEvent += OnComboAchieved;
        myScoreManager.ScoreUpdatedEvent += UpdateScoreDisplay;

        // Both icons start hidden and wait for their show events, and the children of the
        // secondary icon are hidden with it.
        goalTypeImage.enabled = false;
        secondaryLimitImage.enabled = false;
        for (int i = 0; i < secondaryLimitImage.transform.childCount; i++)
        {
            secondaryLimitImage.transform.GetChild(i).gameObject.SetActive(false);
        }

        ShowLevelGoalEvent.Register(OnShowLevelGoal);
        ShowSecondaryLimitEvent.Register(OnShowSecondaryLimitEvent);
    }

    private void OnDestroy()
    {
        myScoreManager.ComboAchievedEvent -= OnComboAchieved;
        myScoreManager.ScoreUpdatedEvent -= UpdateScoreDisplay;
        ShowLevelGoalEvent.UnRegister(OnShowLevelGoal);
        ShowSecondaryLimitEvent.UnRegister(OnShowSecondaryLimitEvent);
    }

    private void OnShowLevelGoal()
    {
        goalTypeImage.enabled = true;
    }

    private void OnShowSecondaryLimitEvent()
    {
        // With no secondary limit the icon stays hidden; Start has already deactivated its object.
        if(LevelManager.Instance.CurrentSubLevel.MySecondaryLimitType != SubLevel.SecondaryLimitType.none)
        {
            secondaryLimitImage.enabled = true;
            for (int i = 0; i < secondaryLimitImage.transform.childCount; i++)
            {
                secondaryLimitImage.transform.GetChild(i).gameObject.SetActive(true);
            }
        }        
    }

    private void Start()
    {
        displayedScore = 0;

        for (int i = 0; i < comboBarFills.Length; i++)
        {
            comboBarFills[i].SetActive(false);
        }
        
        comboTimerImage.fillAmount = 0;
        // The cast makes this a float division, so a score of 30 against a goal of 120 fills a
        // quarter of the bar.
        SetScoreBarFill((float)myScoreManager.Score / LevelManager.Instance.CurrentSubLevel.GoalAmount);
        scoreText.text = myScoreManager.Score.ToString() + "/" + LevelManager.Instance.CurrentSubLevel.GoalAmount.ToString();

        switch (LevelManager.Instance.CurrentGoalType)
        {
            case SubLevel.GoalType.coins:
                goalTypeImage.sprite = coinSprite;
                break;
            case SubLevel.GoalType.dishes:
                goalTypeImage.sprite = dishSprite;
                break;
            case SubLevel.GoalType.likes:
                goalTypeImage.sprite = likeSprite;
                break;
        }

        if (LevelManager.Instance.CurrentSubLevel.MyLimitType == SubLevel.LimitType.time)
        {
            limitImage.sprite = timeLimitSprite;
        }
        else
        {
            limitImage.sprite = customerLimitSprite;
        }

        // Only sets the secondary icon's object and sprite; the Image itself stays off until the
        // show event enables it.
        switch (LevelManager.Instance.CurrentSubLevel.MySecondaryLimitType)
        {
            case SubLevel.SecondaryLimitType.none:
                secondaryLimitImage.gameObject.SetActive(false);
                break;
            case SubLevel.SecondaryLimitType.noBurn:
                secondaryLimitImage.gameObject.SetActive(true);
                secondaryLimitImage.sprite = noBurnSprite;
                break;
            case SubLevel.SecondaryLimitType.noTrash:
                secondaryLimitImage.gameObject.SetActive(true);
                secondaryLimitImage.sprite = noTrashSprite;
                break;
            case SubLevel.SecondaryLimitType.noUnhappyCustomer:
                secondaryLimitImage.gameObject.SetActive(true);
                secondaryLimitImage.sprite = noUnhappyCustomerSprite;
                break;
        }
    }

    private void LateUpdate()
    {
        comboTimerImage.fillAmount = myScoreManager.ComboTimerRemainingRatio;

        // For one second after a combo of 5, if the count has dropped to 0, every bar stays lit.
        // Otherwise bar i is lit when comboCount is greater than i, e.g. a comboCount of 2 lights
        // bars 0 and 1.
        if (Time.time < fullComboTime && myScoreManager.comboCount == 0)
        {
            for (int i = 0; i < comboBarFills.Length; i++)
            {
                comboBarFills[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < comboBarFills.Length; i++)
            {
                comboBarFills[i].SetActive(myScoreManager.comboCount > i);
            }
        }
    }

    private void OnComboAchieved(int comboCount, int coinCount, CustomerPosition customerPosition)
    {
        // Clips start at combo 3: combo 3 plays clip 0 and combo 4 plays clip 1, while counts past
        // the end of the array play nothing.
        int index = comboCount - 3;
        if(comboAudioClips.Length > index)
        {
            comboAudioClips[index]?.Play();
        }

        // The pooled effect is parented to the top canvas and placed at the customer's like image.
        ComboEffect comboEffect = comboEffectPrefab.Get<ComboEffect>(LevelManager.Instance.OnTopCanvas, false);
        comboEffect.transform.position = customerPosition.LikeImagePosition;
        comboEffect.Show(comboCount, coinCount);
        UpdateScoreDisplay();
        // A combo of 5 opens the one-second window that LateUpdate uses to keep the full bar
        // showing.
        if (comboCount == 5)
        {
            fullComboTime = Time.time + 1;
        }
    }

    private void UpdateScoreDisplay()
    {
        // Restarting by name stops any count-up in progress. Unity's StopCoroutine with a string
        // only stops coroutines started with that same string, so both calls must use the name.
        StopCoroutine("AnimateScoreDisplayUpdate");
        StartCoroutine("AnimateScoreDisplayUpdate");
    }

    private IEnumerator AnimateScoreDisplayUpdate()
    {
        scoreIconAnimation.Play("ScoreIconAnimate");

        int finalScore = myScoreManager.Score;
        int goalAmount = LevelManager.Instance.CurrentSubLevel.GoalAmount;

        // Rate is fixed at the start so the whole change takes timeToUpdateScore seconds. E.g. 0
        // to 50 over 0.5 s moves 100 per second. A change of less than one point moves at one
        // point's rate, so a count-up restarted just short of the score still arrives.
        float changePerSecond = Mathf.Max(finalScore - displayedScore, 1f) / timeToUpdateScore;

        // MoveTowards lands exactly on finalScore, so the loop ends. A paused level gives a step
        // of zero and the count waits, and using unscaled delta keeps the count independent of
        // timeScale.
        while (displayedScore != finalScore)
        {
            displayedScore = Mathf.MoveTowards(displayedScore, finalScore, changePerSecond * (LevelManager.Instance.MyLevelState == LevelManager.LevelState.paused ? 0 : Time.unscaledDeltaTime));
            SetScoreBarFill(displayedScore / goalAmount);
            // While counting, the shown value is cut down to whole points.
            scoreText.text = ((int)displayedScore).ToString() + "/" + goalAmount.ToString();
            yield return null;
        }

        SetScoreBarFill(displayedScore / goalAmount);
        scoreText.text = displayedScore.ToString() + "/" + goalAmount.ToString();
    }

    /// <summary>
    /// Sets the visible portion of scoreBar.
    /// </summary>
    /// <param name="fillAmount">what fraction of the bar should be visible</param>
    private void SetScoreBarFill(float fillAmount)
    {
        // A score above the goal clamps to a full bar. Only anchorMax.x moves, so the bar
        // stretches from its anchorMin to that fraction of its parent.
        fillAmount = Mathf.Clamp01(fillAmount);
        scoreBar.anchorMax = new Vector2(fillAmount, 1);
    }
}
