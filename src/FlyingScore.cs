using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A flying score icon (coin, served dish or like) on its way to the level's goal icon.
/// </summary>
public class FlyingScore : FlyingObjectBase
{
    [SerializeField] private Sprite coinSprite;
    [SerializeField] private Sprite dishSprite;
    [SerializeField] private Sprite likeSprite;

    public FlyingScore Create(SubLevel.GoalType goalType, Transform parent, Vector3 startPosition, Transform target, Action onArrive)
    {
        FlyingScore flyingScore = Launch<FlyingScore>(parent, startPosition, target, onArrive);
        flyingScore.GetComponent<Image>().sprite = flyingScore.GetSprite(goalType);
        return flyingScore;
    }

    private Sprite GetSprite(SubLevel.GoalType goalType)
    {
        switch (goalType)
        {
            case SubLevel.GoalType.coins:
                return coinSprite;
            case SubLevel.GoalType.likes:
                return likeSprite;
            default:
                return dishSprite;
        }
    }
}
