/*
 * Checks how the remote config's version strings choose the update prompts, and that a notice
 * opens the notice window. WorldWithVersions puts a new remote object into the app info asset
 * through its private field and reloads the world so UpdateMenu reads it. Each version test
 * restores the remote object in finally, so later tests start from a known object and version.
 */
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The update prompts that the remote's versions call for, and the notice window.</summary>
public class NoticeTests
{
    private static UpdateMenu WorldWithVersions(string main, string mini)
    {
        TestGame.World();
        Wiring.Set(GameAssets.Get<AppInfo_RemoteConfigData>(), "remoteObject", new AppInfo_Remote
        {
            updateUrl = "https://example.com/update", versionString_main = main, versionString_mini = mini
        });
        LoadingManager.LoadScene(GameScene.World);
        EngineLoop.Run(2f);
        return GameHost.Find<UpdateMenu>();
    }

    [Fact]
    public void ANewerVersionShowsItsPromptAndTheButtonOpensTheUpdatePage()
    {
        try
        {
            // A newer mini version alone shows only the mini button; a newer main version shows
            // the main menu and hides the mini button.
            UpdateMenu menu = WorldWithVersions("0.1", "1.1");
            Assert.False(menu.updateMain_menu.activeSelf);
            Assert.True(menu.updateMini_Btn.activeSelf);

            menu = WorldWithVersions("2.0", "1.1");
            Assert.True(menu.updateMain_menu.activeSelf);
            Assert.False(menu.updateMini_Btn.activeSelf);
            GameHost.Tap(menu.updateMain_menu.transform.Find("Update").GetComponent<UnityEngine.UI.Button>());
            // The last URL opened must be the remote object's update URL.
            Assert.Equal("https://example.com/update", Application.OpenedURLs[Application.OpenedURLs.Count - 1]);
        }
        finally
        {
            WorldWithVersions("0.1", "0.1");
        }
    }

    [Fact]
    public void VersionsCompareByTheirNumberedParts()
    {
        AppInfo_RemoteConfigData appInfo = GameAssets.Get<AppInfo_RemoteConfigData>();
        try
        {
            // Parts compare as numbers: against 1.9, main 1.10 is newer and counts as an update,
            // while 1.8.5 and 1 are not newer.
            Application.SetVersion("1.9");
            Wiring.Set(appInfo, "remoteObject", new AppInfo_Remote { versionString_main = "1.10", versionString_mini = "1.9" });
            Assert.True(appInfo.isMainUpdate);
            Assert.False(appInfo.isMiniUpdate);
            Wiring.Set(appInfo, "remoteObject", new AppInfo_Remote { versionString_main = "1.8.5", versionString_mini = "1" });
            Assert.False(appInfo.isMainUpdate);
            Assert.False(appInfo.isMiniUpdate);
        }
        finally
        {
            Application.SetVersion("1.0");
            Wiring.Set(appInfo, "remoteObject", new AppInfo_Remote { updateUrl = "https://example.com/update" });
        }
    }

    [Fact]
    public void ANoticeOpensTheNoticeWindowWithItsText()
    {
        TestGame.World();
        Steps.CloseWindows();
        GameAssets.Get<NoticeTextManager>().ShowNoNetworkNotice();
        EngineLoop.Run(0.5f);

        NoticeWindow window = GameHost.Find<NoticeWindow>();
        Assert.True(window.gameObject.activeInHierarchy);
        // The notice window shows the no-network text once the notice is raised.
        Assert.Equal("No internet connection", Wiring.Get<TextMeshProUGUI>(window, "noticeText").text);
        window.transform.parent.GetComponent<WindowController>().CloseWindow();
        EngineLoop.Run(1f);
    }
}
