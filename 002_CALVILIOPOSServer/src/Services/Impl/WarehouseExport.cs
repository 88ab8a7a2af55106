using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Common.Warehouse;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Ordering;
using CALVILIO.POS.Domain.Repositories;

namespace CALVILIO.POS.Server.Services.Impl
{
    /// <summary>One export row for each product, in the order given.</summary>
    public class ProductsToExportMapper : IProductsToExportMapper
    {
        public ProductToExportDTO[] Map(IEnumerable<Product> products, Domain.Warehouse.Warehouse warehouse, IEnumerable<CurrentStockDTO> stocks, ProductExportFormat format)
        {
            return products.Select(x => new ProductToExportDTO()).ToArray();
        }
    }

    /// <summary>
    /// The Zapper payments' operations. No operation is stored by this server (the Zapper service that
    /// would record them is not part of it), so there is never one to delete.
    /// </summary>
    public class ZapperOperationRepository : IZapperOperationRepository
    {
        public void DeleteByTicket(Ticket ticket)
        {
        }

        public void DeleteBefore(DateTime date)
        {
        }
    }
}
