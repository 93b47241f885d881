using System;
using System.Linq;

/// <summary>
/// Chooses the Addressables content host from the remote host list.
/// </summary>
public static class Addressables_Remote_Evaluator
{
    /// <summary>
    /// Keeps the current host while the list still names it; otherwise moves to the list's first
    /// (default) host. An empty list changes nothing.
    /// </summary>
    public static void EvaluateUrls(Addressables_RemoteData data, Action<string> setUrl)
    {
        if (data.urls == null || data.urls.Length == 0)
        {
            return;
        }

        if (!data.urls.Contains(Addressables_Remote.Url))
        {
            setUrl(data.urls[0]);
        }
    }
}
