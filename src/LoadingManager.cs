using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the game's scenes and remembers the scene before the current one. It lives in the Boot
/// scene, which it leaves for the world map.
/// </summary>
public class LoadingManager : MonoBehaviour
{
    /// <summary>
    /// None until the first scene is known, e.g. when play starts straight in a later scene.
    /// </summary>
    public static GameScene currentScene { get; private set; }

    public static GameScene previousScene { get; private set; }

    private void Start()
    {
        currentScene = GameScene.Boot;
        LoadScene(GameScene.World);
    }

    /// <summary>
    /// The scene is loaded by its name; listeners of LoadingCanvas.SceneLoadStarted run first,
    /// with currentScene already set to the new scene.
    /// </summary>
    public static void LoadScene(GameScene scene)
    {
        Time.timeScale = 1f;
        previousScene = currentScene;
        currentScene = scene;

        LoadingCanvas.RaiseSceneLoadStarted();
        SceneManager.LoadScene(scene.ToString());
    }
}
