/*
 * Shows the cupcake button once the booster is unlocked, and unlocks it when the player's level
 * index reaches its unlock level.
 */
using UnityEngine;

public class CupcakeButtonController : MonoBehaviour
{
    [SerializeField] private ConsumableBooster cupcake;
    [SerializeField] private GameObject cupcakeButton;
    
    private void OnEnable()
    {
        if(PlayerInfo.LevelIndex >= cupcake.UnlockLevelIndex)
        {
            cupcake.IsLocked = false;
        }
        
        cupcakeButton.SetActive(!cupcake.IsLocked);
    }
}
