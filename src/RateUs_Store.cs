/*
 * Sends the player to this app's store page to rate it. If the store app is installed, it launches
 * that app with an ACTION_EDIT intent whose URI carries Application.identifier. Otherwise it opens
 * the store's web page. Before launching the store app it saves the current orientation and forces
 * portrait, and it undoes this when the game regains focus.
 */
using System;
using UnityEngine;

public class RateUs_Store : MonoBehaviour
{
    ScreenOrientation originalOrientation;
    bool orientationChanged;
    void OnApplicationFocus(bool focus)
    {
        // Assigns the saved orientation first and then AutoRotation, so the screen leaves forced
        // portrait and can rotate again.
        if (focus && orientationChanged)
        {
            Screen.orientation = originalOrientation;
            Screen.orientation = ScreenOrientation.AutoRotation;
        }
    }

    public void RateInStore(int starCount)
    {
        if (IsAppInstalled("com.farsitel.bazaar"))
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_EDIT"));
            intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=" + Application.identifier));
            intentObject.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            // The orientation is saved before forcing portrait so the focus handler can restore
            // it.
            originalOrientation = Screen.orientation;
            orientationChanged = true;
            Screen.orientation = ScreenOrientation.Portrait;
            currentActivity.Call("startActivity", intentObject);
        }
        else
        {
            Application.OpenURL("https://cafebazaar.ir/app/" + Application.identifier + "/?l=fa");
        }
    }

    /// <summary>
    /// These calls go through Unity's Java bridge and therefore need an Android player. Android
    /// returns a null launch intent for a package that is not installed, and a thrown exception is
    /// logged and treated the same way, as not installed.
    /// </summary>
    public bool IsAppInstalled(string bundleID)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
        Debug.Log(" ********LaunchOtherApp ");
        AndroidJavaObject launchIntent = null;
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (Exception ex)
        {
            Debug.Log("exception" + ex.Message);
        }
        if (launchIntent == null)
            return false;


        return true; //The app is installed  
    }

}
