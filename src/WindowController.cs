/*
 * Shows a window panel when its GameEvent is raised and hides it in two steps. CloseWindow only
 * plays the "Window_Close" animation, and OnWindowClosed then drops the window from the list and
 * hides the panel. Every WindowController shares one static list, so IsWindowOpen is true while
 * any window is in it.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowController : MonoBehaviour
{
    [SerializeField] protected GameObject windowPanel = default;

    [SerializeField] protected Animator animator = default;

    [SerializeField] protected GameEvent OpenWindowEvent = default;

    [SerializeField] private SimpleAudioEvent openingAudio = default;

    [SerializeField] protected SimpleAudioEvent closingAudio = default;

    protected static List<WindowController> openWindows = new List<WindowController>();

    public static bool IsWindowOpen => openWindows.Count > 0;


    private void Awake()
    {
        // Every Awake empties the shared list for all windows, not only this one.
        openWindows.Clear();
        
        if (windowPanel.activeSelf)
        {
            windowPanel.SetActive(false);
        }
    }

    private void OnEnable()
    {
        OpenWindowEvent.Register(OpenWindow);
    }

    private void OnDisable()
    {
        OpenWindowEvent.UnRegister(OpenWindow);
    }

    public void OpenWindow()
    {
        transform.SetAsLastSibling();

        // A window opened twice is listed twice; each OnWindowClosed removes one entry.
        openWindows.Add(this);

        windowPanel.SetActive(true);

        openingAudio.Play();

        GameplayBackButton.TryQueueAction(BackAction);
    }

    public virtual void CloseWindow()
    {
        if (windowPanel.activeSelf)
        {
            animator.Play("Window_Close");

            closingAudio.Play();
        }
    }

    public void OnWindowClosed()
    {
        openWindows.Remove(this);
        
        windowPanel.SetActive(false);
    }

    /// <summary>
    /// Returns true only when the panel was showing, so there was something to close.
    /// </summary>
    private bool BackAction()
    {
        bool succeeded = windowPanel.activeSelf;
        CloseWindow();
        return succeeded;
    }
}
