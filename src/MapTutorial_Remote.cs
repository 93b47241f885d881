/*
 * Exposes the fetched list of disabled tutorial numbers and the extra-job tutorial switch.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "Remotes/MapTutorial")]
public class MapTutorial_Remote : RemoteConfigData<MapTutorial_RemoteData>
{
    public List<int> DisabledTutorials => data.disabledTutorials;
    
    public bool IsExtraJobTutorialAvailable => data.isExtraJobTutorialAvailable;

}
