/*
 * Toggles AudioManager's sound and music flags and shows each one as an on or off sprite. The
 * icons are set in Awake from the current flags and refreshed after each toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsWindow_Audio : MonoBehaviour
{
    [SerializeField]
    private Sprite onSprite;
    [SerializeField]
    private Sprite offSprite;
    [SerializeField]
    private Image soundImage;
    [SerializeField]
    private Image musicImage;

    /// <summary>
    /// Awake runs once, so flag changes made elsewhere later are not shown until this window
    /// toggles them.
    /// </summary>
    private void Awake()
    {
        SetSprite(soundImage, AudioManager.Instance.isSound_on);
        SetSprite(musicImage, AudioManager.Instance.isMusic_on);
    }
    public void ChangeSoundState()
    {
        AudioManager.Instance.isSound_on = !AudioManager.Instance.isSound_on;
        SetSprite(soundImage, AudioManager.Instance.isSound_on);
    }
    public void ChangeMusicState()
    {
        AudioManager.Instance.isMusic_on = !AudioManager.Instance.isMusic_on;
        SetSprite(musicImage, AudioManager.Instance.isMusic_on);
    }
    private void SetSprite(Image image, bool isOn)
    {
        if (isOn)
        {
            image.sprite = onSprite;
        }
        else
        {
            image.sprite = offSprite;
        }
    }
}
