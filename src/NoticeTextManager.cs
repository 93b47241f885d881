/*
 * Stores a notice message and raises the event that opens the notice window, which then reads
 * Text. The no-network notice uses a localized string.
 */
using I2.Loc;
using UnityEngine;

[CreateAssetMenu(menuName = "MainMenu/NoticeTextManager")]
public class NoticeTextManager : ScriptableObject
{
    [SerializeField]
    private GameEvent OpenNoticeWindowEvent;
    [SerializeField]
    private LocalizedString noNetworkString;
    public string Text { get; private set; }

    public void ShowNotice(string text)
    {
        this.Text = text;
        OpenNoticeWindowEvent.Raise();
    }
    public void ShowNoNetworkNotice()
    {
        Text = noNetworkString.ToString();
        OpenNoticeWindowEvent.Raise();
    }
}
