/*
 * Serialized remote payload; the remote uses urls[0] as the default saved host.
 */
using System;

[Serializable]
public class Addressables_RemoteData
{
    public string[] urls;
}
