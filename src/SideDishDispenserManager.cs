/*
 * Coordinates a list of side-dish dispensers that share one parameters asset and one looping
 * preparation sound. Awake hands itself to each dispenser and applies the unlock count: in
 * single-device mode every dispenser is unlocked and the count limits its serve places, and in
 * multi-device mode it locks the dispensers past the count. The loop starts on each preparation
 * begin. It stops when a scene load starts, or on an end or clear when no dispenser remains
 * preparing.
 */
using System.Collections.Generic;
using UnityEngine;

public class SideDishDispenserManager : MonoBehaviour
{
    [SerializeField] private SideDishDispenserManagerParameters myParams;
    [SerializeField, Tooltip("Set this field if you want the unlocked count of this DispenserManager to be based on a different parameters file")]
    private SideDishDispenserManagerParameters altParams;
    [SerializeField] private List<SideDishDispenser> dispensers;
    [SerializeField] private AudioSource audioSource;

    public SideDishDispenserManagerParameters MyParams => myParams;

    private void Awake()
    {
        // altParams supplies only the unlocked count; everything else comes from myParams.
        int unlockCount = altParams != null ? altParams.UnlockedCount : myParams.UnlockedCount;

        for (int i = 0; i < dispensers.Count; i++)
        {
            dispensers[i].SetDispenserManager(this);

            if (myParams.MyAppearanceType == SideDishDispenserManagerParameters.AppearanceType.singleDevice)
            {
                dispensers[i].IsLocked = false;
                dispensers[i].SetServePlaceUnlockCount(unlockCount);
            }
            else
            {
                // Example: an unlock count of 2 with four dispensers leaves indices 0 and 1
                // unlocked and locks 2 and 3.
                dispensers[i].IsLocked = (i >= unlockCount);
            }
        }

        audioSource.clip = myParams.PreparationAudio;
        audioSource.loop = true;

        if(AudioManager.Instance == null)
            Debug.LogError("NO AUDIO MANAGER FOUND!");
        else
            audioSource.mute = !AudioManager.Instance.isSound_on;

        // Stopping right after setup keeps the loop silent until a preparation begins.
        StopAudioSource();
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the static event from calling a
        // disabled manager.
        LoadingCanvas.SceneLoadStarted += StopAudioSource;
    }

    private void OnDisable()
    {
        LoadingCanvas.SceneLoadStarted -= StopAudioSource;
    }

    public void OnPreparationBegin()
    {
        myParams.BeginPreparationAudio?.Play();
        // AudioSource.Play restarts the clip from its start, even if another dispenser already had
        // it playing.
        audioSource.Play();
    }

    public void OnPreparationEnd()
    {
        myParams.EndPreparationAudio?.Play();
        CheckIfPreparing();
    }

    public void OnClear()
    {
        CheckIfPreparing();
    }

    private void CheckIfPreparing()
    {
        // The loop stops only if no dispenser in the list reports the preparing state.
        bool isPreparing = dispensers.FindIndex(x => x.MyState == Dispenser.State.preparing) >= 0;
        if (isPreparing)
            return;

        StopAudioSource();
    }

    private void StopAudioSource()
    {
        audioSource.Stop();
    }
}
