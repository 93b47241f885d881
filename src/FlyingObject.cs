using System;
using UnityEngine;

/// <summary>
/// A flying object whose look the caller sets, e.g. a served dish riding under it or a currency
/// sprite on its Image.
/// </summary>
public class FlyingObject : FlyingObjectBase
{
    public FlyingObject Create(Transform parent, Vector3 startPosition, Transform target, Action onArrive)
    {
        return Launch<FlyingObject>(parent, startPosition, target, onArrive);
    }
}
