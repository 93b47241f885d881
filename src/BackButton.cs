/*
 * Raises the back-button event when Escape, the Android back key, is pressed, except while the map
 * tutorial runs.
 */
using UnityEngine;

public class BackButton : MonoBehaviour
{
    [SerializeField] GameEvent OnBackButtonClicked;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !MapTutorialManager.IsTutorialRunning)
        {
            OnBackButtonClicked.Raise();
        }
    }
}
