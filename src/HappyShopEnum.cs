/// <summary>
/// Offer types of HappyShop; each name is the type of its shopping items.
/// </summary>
public enum HappyShopEnum
{
    character
}
