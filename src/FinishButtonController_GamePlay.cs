/*
 * Hides the assigned finish button as soon as the component wakes, before it can show for a frame.
 */
using UnityEngine;

public class FinishButtonController_GamePlay : MonoBehaviour
{
    [SerializeField]
    private GameObject finishButton;

    [SerializeField]
    private LevelResultManager levelResultManager;

    private void Awake()
    {
        finishButton.SetActive(false);
    }

    public void FinishLevel()
    {
    }
}
