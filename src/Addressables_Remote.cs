/*
 * Chooses the host that Addressables load remote content from. loadData registers OnAfterFetch to
 * run on fetched data. That callback applies the saved host first, then lets the evaluator report
 * a url through SetUrl. SetUrl sets the static Url, saves it to PlayerPrefs and copies the fetch
 * flag into IsFetched.
 */
using System;
using UnityEngine;
using UnityEngine.ResourceManagement.ResourceLocations;

[CreateAssetMenu(menuName = "Remotes/AddressablesRemote")]
public class Addressables_Remote : RemoteConfigData<Addressables_RemoteData>
{
    public static bool IsFetched;
    
    private string LastUsedUrl
    {
        get
        {
            // Falls back to the first configured url, or to an empty string when no urls exist.
            return PlayerPrefs.GetString("lastUsedHost", data != null && data.urls != null && data.urls.Length > 0 ? data.urls[0] : "");
        }
        set => PlayerPrefs.SetString("lastUsedHost", value);
    }

    [field: NonSerialized]
    public static string Url { get; private set; }
    
    public override void loadData() {
        base.loadData();

        dataAfterFetch(OnAfterFetch);
    }

    private void OnAfterFetch(Addressables_RemoteData data) {
        SetUrl(LastUsedUrl);

        Addressables_Remote_Evaluator.EvaluateUrls(data, SetUrl);
    }

    private void SetUrl(string url) {
        Url = url;
        LastUsedUrl = Url;
        IsFetched = isFetched;
    }

    public static string InternalIdTransformFunc(IResourceLocation location) {
        return location.InternalId.Replace("_remoteUrl_", Url);
    }
}
