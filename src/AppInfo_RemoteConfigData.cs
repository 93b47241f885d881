/*
 * Exposes remotely configured update info and decides whether the installed app is older than the
 * remote main or mini version. Each flag reparses the remote version string and the app version on
 * every read, splitting on dots and comparing the parts as integers.
 */
using System;
using UnityEngine;
using static HappyAnalyticEvents;

/// <summary> remote config creat asset</summary>
[CreateAssetMenu(menuName = "RemoteConfig/AppInfo", fileName = "AppInfo_Remote")]
public class AppInfo_RemoteConfigData : RemoteConfigData<AppInfo_Remote>
{
    /// <summary>
    /// Invariant culture makes the dot the decimal separator whatever the device locale is.
    /// </summary>
    public float version_current { get { return float.Parse(Application.version, System.Globalization.CultureInfo.InvariantCulture); } }
    public bool isMainUpdate { get { return IsBigger(data.versionString_main); } }
    public bool isMiniUpdate { get { return IsBigger(data.versionString_mini); } }

    /// <summary>
    /// Compares part by part from the left and stops at the first difference, so remote "1.10"
    /// against local "1.9" is bigger because 10 &gt; 9. Equal versions, or remote "1.2.1" against
    /// local "1.2", return false because only the shared leading parts are compared.
    /// </summary>
    private bool IsBigger(string value)
    {
        var remote_version = StringToIntArray(value);
        var local_version = StringToIntArray(Application.version);
        var isBigger = false;

        for (int i = 0; i < remote_version.Length && i<local_version.Length; i++)
        {
            if (remote_version[i] > local_version[i])
            {
                isBigger = true; break;
            }
            if (remote_version[i] < local_version[i])
            {
                isBigger = false; break;
            }
        }
        return isBigger;
    }

    private int[] StringToIntArray(string targetString)
    {
        string[] splitedStrings = targetString.Split('.');

        if (splitedStrings.Length < 1)
        {
            HappyAnalyticEvents.Firebase_ExtraInfo( "appInfo_VersionError","");
            return new int[1];
        }
        int[] intNumbers = new int[splitedStrings.Length];
        for (int index = 0; index < splitedStrings.Length; index++)
        {
            // A part that is not a plain integer makes int.Parse throw.
            intNumbers[index] = ParseToInt(splitedStrings[index]);
        }
        return intNumbers;
    }
    private int ParseToInt(string target)
    {
        return int.Parse(target);
    }

    public string updateUrl { get { return data.updateUrl; } }

    public bool checkNetwork { get {  return Application.internetReachability != NetworkReachability.NotReachable; } }
}
//-------------------------------------------------------------------------
[Serializable]
public class AppInfo_Remote
{
    [Newtonsoft.Json.JsonProperty("updateUrl")] public string updateUrl;
    /// <summary>
    /// When a key is missing from the JSON, these defaults are kept.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("versionString_main")] public string versionString_main="0.1";
    [Newtonsoft.Json.JsonProperty("versionString_mini")] public string versionString_mini = "0.1";
}
