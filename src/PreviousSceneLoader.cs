/*
 * Returns to the previous scene, first lowering the energy recovery cooldown when leaving a
 * kitchen scene.
 */
using UnityEngine;

public class PreviousSceneLoader : MonoBehaviour
{
	[SerializeField]
	private CurrentWorld currentWorld;

	[SerializeField]
	private CoolDown energyRecoveringTime;

	public void LoadPreviousScene()
	{
		if (LoadingManager.currentScene == GameScene.Kitchen || LoadingManager.currentScene == GameScene.Kitchen_Event_1)
		{
			if (energyRecoveringTime == null)
			{
				Debug.LogError("Energy.RecoveringTime is null wtf");
			}
			else
			{
				energyRecoveringTime.Decrease();
			}
		}
		GameScene previousScene = LoadingManager.previousScene;
		// With no previous scene, or a world-to-world reload, it falls back to the world scene:
		// for example previous world 3 and current world 5 restores world 3, while a previous
		// world of 0 picks world 1.
		if (LoadingManager.previousScene == GameScene.None || (LoadingManager.previousScene == GameScene.World && LoadingManager.currentScene == GameScene.World))
		{
			if (currentWorld.PreviousWorldNumber != currentWorld.CurrentWorldNumber && currentWorld.PreviousWorldNumber != 0)
			{
				currentWorld.CurrentWorldNumber = currentWorld.PreviousWorldNumber;
			}
			else
			{
				currentWorld.CurrentWorldNumber = 1;
			}
			currentWorld.IsEventWorld = false;
			previousScene = GameScene.World;
		}
		else if (LoadingManager.previousScene == GameScene.Kitchen || LoadingManager.previousScene == GameScene.Kitchen_Event_1)
		{
			previousScene = GameScene.World;
		}
		LoadingManager.LoadScene(previousScene);
	}
}
