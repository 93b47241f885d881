/*
 * An event entry button driven by remote settings. SetState shows it between the notice and end
 * levels and makes it playable from the start level. A click either enters the event world or
 * shows a notice naming the start level.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class EventButton : MonoBehaviour
{
    [SerializeField] private CurrentWorld currentWorld;
    [SerializeField] private Animator animator;
    [SerializeField] private Image shineImage;
    [SerializeField] private Event_Remote event_Remote;
    [SerializeField] private LocalizedString noticeText;
    [SerializeField] private NoticeTextManager noticeTextManager;

    [SerializeField] private GameEvent eventTutorialEvent;

    private bool isEnabled;
    private bool isAvailable;
    
    private void Start()
    {
        SetState();
    }

    public void SetState()
    {
        // Converts the zero-based index, so index 11 is level 12; with a notice level of 10 and a
        // start level of 15, the button is shown but locked.
        var level = PlayerInfo.LevelIndex + 1;
        
        isEnabled = event_Remote.IsEnabled && level >= event_Remote.NoticeLevel && level <= event_Remote.EndLevel;
        isAvailable = isEnabled && level >= event_Remote.StartLevel;

        gameObject.SetActive(isEnabled);
        animator.enabled = isAvailable;
        shineImage.gameObject.SetActive(isAvailable);
    }

    public void OnClick()
    {
        if (isAvailable)
        {
            eventTutorialEvent.Raise();
            
            currentWorld.IsEventWorld = true;
            LoadingManager.LoadScene(GameScene.World);
        }
        else
        {
            string fixedNotice = noticeText.ToString().Replace("000", event_Remote.StartLevel.ToString());
            noticeTextManager.ShowNotice(fixedNotice);
        }
    }
}
