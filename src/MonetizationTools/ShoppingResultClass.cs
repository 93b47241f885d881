/*
 * Result handed to purchase callbacks: package, type, purchase id and outcome.
 */
namespace MonetizationTools
{
    public class ShoppingResultClass
    {
        public string packageId;
        public string type;
        public uint purchaseId;
        public ShoppingResult result;
    }
}
