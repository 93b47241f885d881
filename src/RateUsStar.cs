/*
 * Forwards pointer down, enter and exit events on one star to RateUs along with this star's
 * starNum. On enter or down, that number becomes the selected star count, so it should be the
 * star's 1-based position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RateUsStar : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    public RateUs rateUs_script;
    public int starNum;

    public void OnPointerDown(PointerEventData eventData)
    {
        rateUs_script.RateStar_Click(RateUs.StarBtnEnum.Down, starNum);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        rateUs_script.RateStar_Click(RateUs.StarBtnEnum.Enter, starNum);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        rateUs_script.RateStar_Click(RateUs.StarBtnEnum.Exit, starNum);
    }

}
