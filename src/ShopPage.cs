/*
 * Shop page that stays active only when the requested page matches its own type.
 */
using UnityEngine;

public class ShopPage : MonoBehaviour
{
    [SerializeField] ShopOpener.ShopPage type;

    public void SetState(ShopOpener.ShopPage type)
    {
        gameObject.SetActive(this.type == type);
    }
}
