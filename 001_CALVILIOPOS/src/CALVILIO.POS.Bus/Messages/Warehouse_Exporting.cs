/*
 * Requests the products to export for an inventory, in a given format and warehouse; protobuf-net
 * numbers its properties alphabetically, Format = 1 and WarehouseId = 2.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;

namespace CALVILIO.POS.Bus.Warehouse.Exporting
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetProductsToExportForInventoryRequest : AbstractMessage
    {
        public CALVILIO.POS.Common.Warehouse.ProductExportFormat Format { get; set; }
        public int WarehouseId { get; set; }
    }
}
