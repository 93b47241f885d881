/*
 * Shows the forced-update menu or the optional update button based on remote version data. It
 * checks once with the current data and again after the fetch completes.
 */
using UnityEngine;

public class UpdateMenu : MonoBehaviour
{
    public AppInfo_RemoteConfigData appInfo_Remote;

    public GameObject updateMain_menu;
    public GameObject updateMini_Btn;

    private void Start()
    {
        updateMain_menu.SetActive(false);
        updateMini_Btn.SetActive(false);

        CheckUpdate();

        appInfo_Remote.dataAfterFetch(data => {
            CheckUpdate();
        });
    }

    private void CheckUpdate()
    {
        // A main update wins over a mini one. When neither applies nothing is changed, so a menu
        // shown by an earlier check stays up.
        if (appInfo_Remote.isMainUpdate)
        {
            updateMain_menu.SetActive(true);

        }
        else if (appInfo_Remote.isMiniUpdate)
        {
            updateMain_menu.SetActive(false);
            updateMini_Btn.SetActive(true);
        }
    }

    public void Button_Update()
    {
        Application.OpenURL(appInfo_Remote.updateUrl);
    }
}
