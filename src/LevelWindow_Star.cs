/*
 * Sets a star's sprite and shows the reward icon only for a non-null reward sprite; a null sprite
 * hides the icon without clearing it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelWindow_Star : MonoBehaviour
{
    [SerializeField] Image starImage;
    [SerializeField] Image rewardIcon;

    public void UpdateUI(Sprite starSprite, Sprite rewardSprite)
    {
        starImage.sprite = starSprite;

        rewardIcon.enabled = rewardSprite != null;
        if (rewardSprite != null)
        {
            rewardIcon.sprite = rewardSprite;
        }
    }
}
