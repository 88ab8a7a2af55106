/*
 * Where a product comes from, each kind with a fixed number.
 */
namespace CALVILIO.POS.Common.Ordering
{
    public enum ProductOrigin
    {
        Purchased = 0,
        Recipe = 1,
        PrimaMaterial = 2,
        Supplies = 3,
        Fantasy = 4,
        OutOfSalePoint = 5
    }
}
