namespace MonetizationTools
{
    /// <summary>
    /// How a store purchase ended: paid, or not paid (refused, cancelled or failed).
    /// </summary>
    public enum ShoppingResult
    {
        success,
        failed
    }
}
