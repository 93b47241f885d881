/*
 * Serializable payload; the disabled-tutorials list starts as an empty list.
 */
using System.Collections.Generic;

[System.Serializable]
public class MapTutorial_RemoteData
{
    public bool isExtraJobTutorialAvailable;
    
    public List<int> disabledTutorials = new List<int>();
}
