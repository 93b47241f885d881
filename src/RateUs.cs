/*
 * Runs the rate-us dialog. It decides whether to open at a given level, tracks the star selection
 * driven by RateUsStar pointer events, and handles submit. Five stars sends the player to the
 * store through RateUs_Store, and one to four stars just closes the dialog. Either outcome sets
 * isRateDone, which stops the dialog from ever opening again. With no stars chosen, submit plays a
 * color wave instead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RateUs : MonoBehaviour
{
    [SerializeField] WindowController windowController;

    public RateUs_Store rateUs_Store_script;

    public Image[] starImages;
    int starCount = 0;

    public Color color_selectd = Color.yellow;
    public Color color_notSelcted = Color.gray;

    [SerializeField] RateUs_Remote rateUs_Remote;

    public enum StarBtnEnum { Enter, Exit, Click, Down }

    /// <summary>
    /// Persisted with PlayerPrefsX so the decision survives restarts.
    /// </summary>
    bool isRateDone
    {
        get => PlayerPrefsX.GetBool("isRateDone", false);
        set => PlayerPrefsX.SetBool("isRateDone", value);
    }

    void Start()
    {
        RateStar_ChangeColor();
    }

    public bool RateUs_Availability(int currentLevel, bool isPlayerClick = false)
    {
        Debug.Log($">> rateUs. isDone:{isRateDone}  ");
        // isPlayerClick skips the level list but not isRateDone. When RateLevels is null, only a
        // player click can make the dialog available.
        if (isRateDone) return false;
        else if ((rateUs_Remote.RateLevels != null && System.Array.FindIndex(rateUs_Remote.RateLevels, x => x == currentLevel) > -1) || isPlayerClick) return true;
        else return false;
    }
    public bool RateUs_IsRateTime(int currentLevel)
    {
        // Opens the window as a side effect and returns whether it did so.
        bool isCondition = RateUs_Availability(currentLevel);
        if (isCondition)
            windowController.OpenWindow();
        return isCondition;
    }
    public void RateUs_ActiveMenu(bool isActive)
    {
        // Passing true does nothing; opening goes through RateUs_IsRateTime.
        if (isActive == false) windowController.CloseWindow();
    }

    public void RateStar_Click(StarBtnEnum starBtnCondition, int starNum)
    {
        // An Exit event leaves starCount unchanged, so the last hovered or pressed star stays
        // selected, though the colors still refresh.
        if (starBtnCondition == StarBtnEnum.Enter || starBtnCondition == StarBtnEnum.Click || starBtnCondition == StarBtnEnum.Down)
        {
            starCount = starNum;
        }
        RateStar_ChangeColor();
    }

    void RateStar_ChangeColor()
    {
        for (int i = 0; i < starImages.Length; i++)
        {
            // starCount acts as a 1-based count: a value of 3 colors the stars at indices 0, 1 and
            // 2.
            if (i < starCount)
            {
                starImages[i].color = color_selectd;
            }
            else
            {
                starImages[i].color = color_notSelcted;
            }
        }
    }

    IEnumerator RateColorWave()
    {
        // Set star color
        for (int j = 0; j < 2; j++)
        {
            // Each pass lights the stars one by one, 0.08 s apart, holds for 0.4 s, then restores
            // the colors for starCount. The wave runs twice.
            for (int i = 0; i < starImages.Length; i++)
            {
                starImages[i].color = color_selectd;
                if (i < starImages.Length - 1) yield return new WaitForSeconds(0.08f);
            }
            yield return new WaitForSeconds(0.4f);
            RateStar_ChangeColor();
        }
    }

    public void Btn_Submit()
    {
        // Full rate
        if (starCount == 5)
        {
            Rate_FullStar();
            Debug.Log($">>> RateUs - Toast Rate Done. star: {starCount}");
        }
        // Low rate
        else if (starCount > 0)
        {
            Rate_LowStar();
            Debug.Log($">>> RateUs - Toast Rate Done. star: {starCount}");
        }
        else
        {
            Debug.Log($">>> RateUs - didant Rate. star: {starCount}");
            StartCoroutine(RateColorWave());
        }
    }

    private void Rate_FullStar()
    {
        Debug.Log(">>> Rate_FullStar");
        isRateDone = true;
        // Bazaar
        rateUs_Store_script.RateInStore(starCount);
        BackMenu();
    }
    private void Rate_LowStar()
    {
        Debug.Log(">>> Rate_LowStar");
        isRateDone = true;
        BackMenu();
    }
    private void BackMenu()
    {
        Debug.Log(">>> RateUs - backMenu");
        RateUs_ActiveMenu(false);
    }

}
