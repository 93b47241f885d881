using TMPro;
using UnityEngine;

/// <summary>
/// Menu that shows up when the level's goal is reached: the coins earned, the combo coins, their
/// total, and the gem and ticket rewards of the sub level.
/// </summary>
public class WinMenu : PopupMenu
{
    [SerializeField] private TextMeshProUGUI coinsText;
    [SerializeField] private TextMeshProUGUI comboCoinsText;
    [SerializeField] private TextMeshProUGUI totalCoinsText;
    [SerializeField] private GameObject gemRewardGroup;
    [SerializeField] private TextMeshProUGUI gemRewardText;
    [SerializeField] private GameObject ticketRewardGroup;

    /// <summary>
    /// The gem and ticket rewards are read from LevelManager.Instance, so the menu needs a live
    /// LevelManager.
    /// </summary>
    public void Open(int coinsEarned, int comboCoinsEarned)
    {
        coinsText.text = coinsEarned.ToString();
        comboCoinsText.text = comboCoinsEarned.ToString();
        totalCoinsText.text = (coinsEarned + comboCoinsEarned).ToString();

        int gemReward = LevelManager.Instance.CurrentGemReward;
        gemRewardGroup.SetActive(gemReward > 0);
        gemRewardText.text = gemReward.ToString();

        ticketRewardGroup.SetActive(LevelManager.Instance.CurrentTicketReward > 0);

        Open();
    }
}
