/*
 * Read queries for sales orders. Pending orders can be found by text, by id or by ordered
 * products, and all orders can be listed within a date range.
 */
using System;
using System.Collections.Generic;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;

namespace CALVILIO.POS.Server.Services
{
    public interface ISalesOrderDAO
    {
        /// <summary>
        /// The isForTraining flag is part of the lookup, so training and non-training orders are
        /// queried separately.
        /// </summary>
        IEnumerable<PendingSalesOrderDTO> GetPendingSalesOrdersByText(string text, bool isForTraining);
        IEnumerable<Bus.SystemManagement.DTOs.SalesOrderInListDTO> GetSalesOrdersBetween(DateTime from, DateTime to);
        /// <summary>
        /// The params array lets callers pass any number of ordered products, including none.
        /// </summary>
        IEnumerable<Bus.SystemManagement.DTOs.SalesOrderInListDTO> GetPendingSalesOrdersByProduct(params Bus.SystemManagement.DTOs.OrderedProductDTO[] products);
        PendingSalesOrderDTO GetPendingSalesOrderById(int orderId);
    }
}
