/*
 * Checks the event button against the remote event data. Each test writes the remote data with
 * Wiring.Set and then calls SetState, because the button reads the data only then. A finally block
 * restores start level 3 and the button or scene. The remote's levels are compared with the level
 * index plus one.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The event button, shown and opened between the remote's levels.</summary>
public class EventTests
{
    private static void SetRemote(int startLevel)
    {
        Wiring.Set(GameAssets.Get<Event_Remote>(), "remoteObject", new Event_RemoteData { isEnabled = true, noticeLevel = 1, startLevel = startLevel, endLevel = 40 });
    }

    [Fact]
    public void BeforeItsStartLevelTheEventButtonTellsWhenItOpensThenOpensTheEventWorld()
    {
        TestGame.World();
        EventButton button = GameHost.Find<EventButton>();
        CurrentWorld world = GameAssets.Get<CurrentWorld>();
        bool tutorial = false;
        GameAssets.Get<GameEvent>("eventTutorialEvent").Register(() => tutorial = true);
        // The remote's levels are compared with this value.
        int level = PlayerInfo.LevelIndex + 1;
        try
        {
            // A start level one above it shows the button without its shine; a tap only shows when
            // the event opens and does not enter the event world.
            SetRemote(level + 1);
            button.SetState();
            Assert.True(button.gameObject.activeSelf);
            Assert.False(Wiring.Get<Image>(button, "shineImage").gameObject.activeSelf);
            GameHost.Tap(button.transform.Find("button").GetComponent<Button>());
            Assert.Equal("The event opens at level " + (level + 1), GameAssets.Get<NoticeTextManager>().Text);
            Assert.False(world.IsEventWorld);

            // A start level equal to it lights the shine; a tap raises the event tutorial event,
            // sets the event world and reloads the World scene.
            SetRemote(level);
            button.SetState();
            Assert.True(Wiring.Get<Image>(button, "shineImage").gameObject.activeSelf);
            GameHost.Tap(button.transform.Find("button").GetComponent<Button>());
            Assert.True(tutorial);
            Assert.True(world.IsEventWorld);
            EngineLoop.Run(2f);
            Assert.Equal(GameScene.World, LoadingManager.currentScene);
        }
        finally
        {
            // Leaves the event world and restores start level 3, then reloads World so later tests
            // start on the normal map.
            world.IsEventWorld = false;
            SetRemote(3);
            LoadingManager.LoadScene(GameScene.World);
            EngineLoop.Run(2f);
        }
    }

    [Fact]
    public void OutsideTheRemoteLevelsOrWhenDisabledTheEventButtonIsHidden()
    {
        TestGame.World();
        EventButton button = GameHost.Find<EventButton>();
        int level = PlayerInfo.LevelIndex + 1;
        try
        {
            // A notice level above the current one hides the button.
            Wiring.Set(GameAssets.Get<Event_Remote>(), "remoteObject", new Event_RemoteData { isEnabled = true, noticeLevel = level + 1, startLevel = level + 2, endLevel = 40 });
            button.SetState();
            Assert.False(button.gameObject.activeSelf);

            // A disabled event hides the button even when the current level is in range.
            Wiring.Set(GameAssets.Get<Event_Remote>(), "remoteObject", new Event_RemoteData { isEnabled = false, noticeLevel = 1, startLevel = 1, endLevel = 40 });
            button.SetState();
            Assert.False(button.gameObject.activeSelf);
        }
        finally
        {
            SetRemote(3);
            button.SetState();
        }
    }
}
