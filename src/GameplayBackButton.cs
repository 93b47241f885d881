using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Back button of the gameplay scenes. Popups and windows queue a close action when they open;
/// a back press runs the latest one, skipping those whose popup is already closed (they return
/// false). With nothing left to close, OnNothingToClose runs (the pause menu).
/// </summary>
public class GameplayBackButton : MonoBehaviour
{
    [SerializeField] private GameEvent OnBackButtonClicked;
    [SerializeField] private UnityEvent OnNothingToClose;

    private static GameplayBackButton instance;

    private readonly Stack<Func<bool>> backActions = new Stack<Func<bool>>();

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    private void OnEnable()
    {
        OnBackButtonClicked.Register(OnBack);
    }

    private void OnDisable()
    {
        OnBackButtonClicked.UnRegister(OnBack);
    }

    /// <summary>
    /// Queued only while a gameplay back button is in the scene; elsewhere the call does nothing.
    /// </summary>
    public static void TryQueueAction(Func<bool> backAction)
    {
        if (instance != null)
            instance.backActions.Push(backAction);
    }

    private void OnBack()
    {
        while (backActions.Count > 0)
        {
            if (backActions.Pop().Invoke())
                return;
        }
        OnNothingToClose.Invoke();
    }
}
