/*
 * Clears MapTutorialManager's static running flag when this object awakes, if it is set.
 */
using UnityEngine;

public class TutorialFinisher : MonoBehaviour
{
    private void Awake()
    {
        if (MapTutorialManager.IsTutorialRunning)
        {
            MapTutorialManager.IsTutorialRunning = false;
        }
    }
}
