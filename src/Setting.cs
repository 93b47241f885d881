/*
 * Settings menu that shows and flips the music and sound toggles on the AudioManager singleton,
 * shows or hides itself, and opens fixed external pages.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary> Setting Menu; BGM and SFX Toggle On/Off </summary>
public class Setting : MonoBehaviour
{
    AudioManager audioManager_script;


    public Image musicBtn_image;
    public Image soundBtn_image;
    public Sprite[] toggleSprite;


    void Start()
    {
        // The AudioManager is created before the first scene loads, so Instance is already set by
        // now.
        audioManager_script = AudioManager.Instance;
        Music_check();
        Sound_check();
    }

    public void FirstTimeCheck()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// toggleSprite needs two entries: index 1 is the on icon and index 0 is the off icon.
    /// </summary>
    void Music_check() {musicBtn_image.sprite = toggleSprite[(audioManager_script.isMusic_on)?1:0]; }
    public void Music_set()
    {
        // The setter saves the flipped value and mutes or unmutes the source before the icon is
        // refreshed.
        audioManager_script.isMusic_on = !audioManager_script.isMusic_on;
        Music_check();
    }

    void Sound_check() { soundBtn_image.sprite = toggleSprite[(audioManager_script.isSound_on)?1:0]; }
    public void Sound_set()
    {
        audioManager_script.isSound_on = !audioManager_script.isSound_on;
        Sound_check();
    }

    public void Menu_Close() { gameObject.SetActive(false); }
    public void Menu_Open() { gameObject.SetActive(true); }


    public void Button_insta()
    {
        Application.OpenURL("https://www.instagram.com/sample_game_account/?hl=en");
    }
    public void Button_home()
    {
        Application.OpenURL("https://cafebazaar.ir/developer/000000000000");
    }
}
