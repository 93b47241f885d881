/*
 * Forwards a press on a shared area to the first non-empty serve place in array order, so one tap
 * serves the earliest occupied spot; if all are empty nothing happens.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ServePlaceGroupClickable : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] private ServePlace[] servePlaces;

    public void OnPointerDown(PointerEventData eventData)
    {
        for (int i = 0; i < servePlaces.Length; i++)
        {
            if (!servePlaces[i].IsEmpty())
            {
                servePlaces[i].OnPointerDown(eventData);
                return;
            }
        }
    }
}
