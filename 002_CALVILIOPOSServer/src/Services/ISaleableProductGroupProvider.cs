/*
 * Returns product groups in sorted order, looked up either by a group id or by a POS id. A flag
 * sets whether direct-sale products are included.
 */
using System.Collections.Generic;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Services
{
    public interface ISaleableProductGroupProvider
    {
        IEnumerable<IProductGroup> GetSortedGroupsByGroup(int groupId, bool includeProductsForDirectSale);
        IEnumerable<IProductGroup> GetSortedGroupsByPos(int posId, bool includeProductsForDirectSale);
    }
}
