/*
 * Plays one track from its list when enabled or when chosen game events fire, and stops it on
 * disable or on stop events. Tracks rotate through a counter shared by every BGMPlayer.
 */
using System.Collections.Generic;
using UnityEngine;

public class BGMPlayer : MonoBehaviour
{
    [SerializeField] private List<AudioEvent> musics;

    [SerializeField] private bool playOnEnable, stopOnDisable;

    [SerializeField] private GameEvent[] eventsToPlayOn, eventsToStopOn;

    /// <summary>
    /// Counter for BGM List Play
    /// </summary>
    private static int counter = -1;

    /// <summary>
    /// The track this player started, which Stop stops.
    /// </summary>
    private int playingIndex = -1;

    private void Awake()
    {
        if (musics == null || musics.Count == 0)
        {
            Debug.LogWarning("BGM Player: audio event is null! Disabling self...");
            enabled = false;
            return;
        }
    }

    void OnEnable()
    {
        if (playOnEnable)
            Play();

        for (int i = 0; i < eventsToPlayOn.Length; i++)
            eventsToPlayOn[i].Register(Play);

        for (int i = 0; i < eventsToStopOn.Length; i++)
            eventsToStopOn[i].Register(Stop);

    }

    void OnDisable()
    {
        if (stopOnDisable)
            Stop();

        for (int i = 0; i < eventsToPlayOn.Length; i++)
            eventsToPlayOn[i].UnRegister(Play);

        for (int i = 0; i < eventsToStopOn.Length; i++)
            eventsToStopOn[i].UnRegister(Stop);
    }

    void Play()
    {
        if (musics != null && musics.Count > 0)
        {
             // Because counter is static, each Play by any player advances it. With three tracks,
             // successive calls pick indexes 0, 1, 2, 0, and a player with a different list size
             // takes the same counter modulo its own count.
             counter++;
            playingIndex = counter % musics.Count;
            musics[playingIndex]?.Play();
        }
    }
     
    void Stop()
    {
        // Before this player has played anything, it has no track to stop.
        if (playingIndex < 0)
            return;

        musics[playingIndex]?.Stop();
    }


}
