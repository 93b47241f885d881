/*
 * At start, sums the totals of three combo achievements. It raises the combo tutorial event when
 * that sum is below minComboCount or when the four-combo total alone is below minCombo4Count.
 */
using UnityEngine;

public class ComboTutorialInvoker : MonoBehaviour
{
    [SerializeField] private Achievement combo3Achievement;
    [SerializeField] private Achievement combo4Achievement;
    [SerializeField] private Achievement combo5Achievement;
    [SerializeField] private int minComboCount;
    [SerializeField] private int minCombo4Count;
    [SerializeField] private GameEvent RunComboTutorialEvent;

    void Start()
    {
        int combo3Count = combo3Achievement.TotalCount;
        int combo4Count = combo4Achievement.TotalCount;
        int combo5Count = combo5Achievement.TotalCount;

        int comboCount = combo3Count + combo4Count + combo5Count;

        // With counts 2, 1 and 0 and minimums 5 and 1, the sum 3 is below 5, so the event is
        // raised even though the four-combo count meets its minimum.
        if(comboCount < minComboCount || combo4Count < minCombo4Count)
        {
            RunComboTutorialEvent.Raise();
        }
    }
}
