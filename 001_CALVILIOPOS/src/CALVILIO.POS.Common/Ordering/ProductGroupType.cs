/*
 * Kinds of product grouping, each stored by a fixed number.
 */
namespace CALVILIO.POS.Common.Ordering
{
    public enum ProductGroupType
    {
        Family = 0,
        Category = 1,
        Product = 2,
        DirectSale = 3
    }
}
