using UnityEngine;
using TMPro;

public class NoticeWindow : MonoBehaviour
{
    [SerializeField] private NoticeTextManager noticeTextManager;
    [SerializeField] private TextMeshProUGUI noticeText;

    /// <summary>
    /// Runs on every activation, so reopening the window shows the manager's current text.
    /// </summary>
    private void OnEnable()
    {
        SetDescriptionText();
    }

    private void SetDescriptionText()
    {
        // Copies the text once; later changes appear only after the window is re-enabled.
        noticeText.text = noticeTextManager.Text;
    }
}
