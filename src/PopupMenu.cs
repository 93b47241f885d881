/*
 * Shows and hides a popup through its Animator's Open and Close triggers, driven by game events or
 * direct calls. isShown stops repeated opens or closes from firing the triggers again. Each open
 * also queues a back action so that the back button can close the popup.
 */
using UnityEngine;
using UnityEngine.Events;

public class PopupMenu : MonoBehaviour
{
    [SerializeField]
    private GameEvent ShowEvent;
    [SerializeField]
    private GameEvent HideEvent;

    [Header("Audio")]
    [SerializeField]
    private AudioEvent showAudio;
    [SerializeField]
    private AudioEvent hideAudio;

    [SerializeField]
    private UnityEvent OnClose;

    protected Animator myAnimator;
    protected Animator MyAnimator
    {
        get
        {
            if (myAnimator == null)
            {
                myAnimator = GetComponent<Animator>();
            }
            return myAnimator;
        }
    }

    protected bool isShown;

    /// <summary>
    /// Registered here and removed in OnDestroy; either event may be left unset.
    /// </summary>
    protected virtual void Awake()
    {
        ShowEvent?.Register(Open);
        HideEvent?.Register(Close);
    }

    protected virtual void OnDestroy()
    {
        ShowEvent?.UnRegister(Open);
        HideEvent?.UnRegister(Close);
    }

    // Start is called before the first frame update
    protected virtual void Start()
    {
        isShown = false;
    }

    public virtual void Open()
    {
        if(!isShown)
        {            
            isShown = true;
            MyAnimator.SetTrigger("Open");
            showAudio?.Play();
            GameplayBackButton.TryQueueAction(BackAction);
        }
    }

    /// <summary>
    /// runOnClose decides whether OnClose fires, and the overload without parameters always fires
    /// it.
    /// </summary>
    public virtual void Close(bool runOnClose)
    {
        if (isShown)
        {
            isShown = false;
            MyAnimator.SetTrigger("Close");
            hideAudio?.Play();

            if(runOnClose)
            {
                OnClose.Invoke();
            }
        }
    }

    public virtual void Close()
    {
        Close(true);
    }

    /// <summary>
    /// Returns whether the popup was open, which tells the back button whether this press closed
    /// something.
    /// </summary>
    private bool BackAction()
    {
        bool wasShown = isShown;
        Close();
        return wasShown;
    }
}
