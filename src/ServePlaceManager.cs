/*
 * Manager for serve places that exposes one serialized parameters asset both as the base parameter
 * type and as the serve-specific type.
 */
using UnityEngine;

public class ServePlaceManager : PlaceManager<ServePlaceManager, ServePlace>
{
    [SerializeField] private ServePlaceManagerParameters myParams;
    public override PlaceManagerParameters BaseParams => myParams;

    public ServePlaceManagerParameters MyParams => myParams;

    public bool IsPrefabMode()
    {
        // With no parameters assigned this reports false instead of throwing.
        if (myParams == null)
            return false;

        return myParams.PrefabMode;
    }

    protected override bool ShowNextPlaceManagerInInspector()
    {
        return false;
    }
}
