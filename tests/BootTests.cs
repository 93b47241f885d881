using System.Linq;
using MonetizationTools;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootLoadsTheSaveStartsTheToolkitAndOpensTheWorld()
    {
        TestGame.World();

        Assert.True(FileBasedPrefs.LoadFinished);
        Assert.Equal("World", SceneManager.GetActiveScene().name);
        Assert.Equal(GameScene.World, LoadingManager.currentScene);
        Assert.True(MonetizationToolsManager.Initialized);
        Assert.NotNull(Object.FindObjectOfType<AudioManager>());
        Assert.NotNull(Object.FindObjectOfType<SafeAreaChangeDetector>());
        Assert.Equal(3, GameAssets.Get<Ad_Remote>().StartLevel);
    }
}
