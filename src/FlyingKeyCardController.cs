/*
 * Shows the flying key card only when the last level result has a key card and the player came
 * from the Kitchen scene, and places it 100 units above the current level's button.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyingKeyCardController : MonoBehaviour
{
    [SerializeField] Transform flyingKeyCard;
    [SerializeField] LevelButtonsManager levelButtonsManager;
    [SerializeField] LevelResultManager levelResultManager;
    [SerializeField] CurrentLevelHolder currentLevel;

    void Start()
    {
        if (levelResultManager.HasKeyCard && LoadingManager.previousScene == GameScene.Kitchen)
        {
            // The modulo maps the global level index to this world's button slot.
            flyingKeyCard.localPosition = levelButtonsManager.LevelButtons[currentLevel.LevelIndex % LevelList.count].transform.localPosition + Vector3.up * 100f;
        }
        flyingKeyCard.gameObject.SetActive(levelResultManager.HasKeyCard && LoadingManager.previousScene == GameScene.Kitchen);

    }
}
