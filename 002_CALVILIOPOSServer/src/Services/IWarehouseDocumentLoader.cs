/*
 * Loads list entries for all incoming delivery notes and all purchase orders, each returned as an
 * array.
 */
using CALVILIO.POS.Bus.Warehouse.DTOs;

namespace CALVILIO.POS.Server.Services
{
    public interface IWarehouseDocumentLoader
    {
        IncomingDeliveryNoteInListDTO[] FindAllIncomingDeliveryNotes();
        PurchaseOrderInListDTO[] FindAllPurchaseOrders();
    }
}
