/*
 * Serializable payload holding the single tip value for Tip_Remote.
 */
using UnityEngine;

[System.Serializable]
public class Tip_RemoteData
{
    public float tip;
}
