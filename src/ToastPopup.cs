using TMPro;
using UnityEngine;

/// <summary>
/// A short message shown at a world position, which hides itself after a while.
/// </summary>
public class ToastPopup : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI messageText;
    [SerializeField] private float showTime = 1.5f;

    /// <summary>
    /// A new message replaces the one shown and starts the time again.
    /// </summary>
    public void ShowPopup(Vector3 position, string message)
    {
        transform.position = position;
        messageText.text = message;
        gameObject.SetActive(true);

        CancelInvoke(nameof(Hide));
        Invoke(nameof(Hide), showTime);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
