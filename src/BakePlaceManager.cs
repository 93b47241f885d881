/*
 * Drives one looping bake sound shared by a set of bake places, and also acts as one upgrade tier
 * that carries a bake time and a price. Places report when a bake begins, ends, burns or is
 * cleared. A bake start plays a one-shot sound and starts the loop. A bake end or a clear stops
 * the loop only once no place is still in the baking state. The loop is also stopped whenever a
 * scene load begins.
 */
using UnityEngine;
using Upgrades;

public class BakePlaceManager : PlaceManager<BakePlaceManager, BakePlace>
{
    [SerializeField] private BakePlaceManagerParameters myParams;
    [SerializeField] private AudioSource audioSource;
    [Header("As an upgrade tier")]
    [SerializeField] private float bakeTime;
    [SerializeField] private int upgradePrice;

    public override PlaceManagerParameters BaseParams => myParams;
    public BakePlaceManagerParameters MyParams => myParams;
    public float BakeTime => bakeTime;

    /// <summary>
    /// Buying next costs next's upgrade price and changes the bake time.
    /// </summary>
    public static UpgradeInfo GetUpgradeInfo(BakePlaceManager current, BakePlaceManager next)
    {
        // The price is read from the tier being bought.
        return new UpgradeInfo(next.upgradePrice);
    }

    protected override void Awake()
    {
        base.Awake();

        // The clip and looping are set once here, so each call to OnBakeBegin only has to call
        // Play and reuses this clip.
        audioSource.clip = myParams.BakeAudio;
        audioSource.loop = true;

        // Without an AudioManager the error is logged and the mute flag keeps whatever value the
        // component already had.
        if (AudioManager.Instance == null) Debug.LogError("NO AUDIO MANAGER FOUND!");
        else audioSource.mute = !AudioManager.Instance.isSound_on;

        // Keeps the source silent until the first bake begins, even if it was set to play on
        // awake.
        StopAudioSource();
    }

    private void OnEnable()
    {
        LoadingCanvas.SceneLoadStarted += StopAudioSource;
    }

    private void OnDisable()
    {
        LoadingCanvas.SceneLoadStarted -= StopAudioSource;
    }

    public void OnBakeBegin()
    {
        myParams.BeginBakeAudio?.Play();
        audioSource.Play();
    }

    public void OnBakeEnd()
    {
        myParams.EndBakeAudio?.Play();

        CheckIfBaking();
    }

    public void OnBurn()
    {
        myParams.BurnAudio?.Play();
    }

    public void OnClear()
    {
        CheckIfBaking();
    }

    private void CheckIfBaking()
    {
        // A match means another place is still baking, so the loop keeps playing.
        if (places.FindIndex(x => x.MyState == BakePlace.State.baking) >= 0) return;

        StopAudioSource();
    }

    private void StopAudioSource()
    {
        audioSource.Stop();
    }

    protected override bool ShowNextPlaceManagerInInspector()
    {
        // With no parameters assigned, or in prefab mode, the next-tier field stays hidden.
        if (BaseParams == null) return false;

        return !BaseParams.PrefabMode;
    }
}
