/*
 * Gives the warehouse module its NHibernate repositories. Most of them add nothing to the shared
 * NHRepository base. The warehouse, purchase order and lot repositories add queries through the
 * base's Session. CanDelete checks every document type that points at a warehouse,
 * FindUndeliveredOrdersBy picks the orders still awaiting goods, and GetOrCreate makes lots on
 * demand and saves each new one into that same session.
 */
using System.Linq;
using System.Collections.Generic;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.Stack.Repositories;
using NHibernate.Linq;
using WarehouseEntity = CALVILIO.POS.Domain.Warehouse.Warehouse;

namespace CALVILIO.POS.Persistence.Repositories
{
    /// <summary>
    /// These four repositories take all their behaviour from NHRepository and exist so the domain
    /// can ask for its own interface.
    /// </summary>
    public class NHSupplierRepository : NHRepository<Supplier>, ISupplierRepository { }
    public class NHStockChangeRepository : NHRepository<StockChange>, IStockChangeRepository { }
    public class NHInventoryRepository : NHRepository<Inventory>, IInventoryRepository { }
    public class NHIncomingDeliveryNoteRepository : NHRepository<IncomingDeliveryNote>, IIncomingDeliveryNoteRepository { }

    public class NHWarehouseRepository : NHRepository<WarehouseEntity>, IWarehouseRepository
    {
        /// <summary>A warehouse can go while no point of sale, purchase or stock document refers to it.</summary>
        public bool CanDelete(int warehouseId)
        {
            // Each Any runs as its own existence query, and && stops at the first reference found.
            // A stock change counts whether the warehouse is its source or its destination, so a
            // transfer out of it also blocks deletion.
            return !Session.Query<Pos>().Any(x => x.Warehouse.Id == warehouseId)
                   && !Session.Query<PurchaseOrder>().Any(x => x.Warehouse.Id == warehouseId)
                   && !Session.Query<IncomingDeliveryNote>().Any(x => x.Warehouse.Id == warehouseId)
                   && !Session.Query<StockChange>().Any(x => x.FromWarehouse.Id == warehouseId || x.ToWarehouse.Id == warehouseId)
                   && !Session.Query<Inventory>().Any(x => x.Warehouse.Id == warehouseId);
        }
    }

    public class NHPurchaseOrderRepository : NHRepository<PurchaseOrder>, IPurchaseOrderRepository
    {
        public PurchaseOrder FindByLineId(int lineId)
        {
            // The join yields one row for the single matching line, so the order comes back once.
            // When no order has that line the result is null, and more than one row makes
            // UniqueResult throw.
            return Session.CreateQuery("select o from PurchaseOrder o join o.lines l where l.id = :line")
                .SetInt32("line", lineId)
                .UniqueResult<PurchaseOrder>();
        }

        /// <summary>The supplier's orders to the warehouse with some line not fully delivered yet.</summary>
        public IList<PurchaseOrder> FindUndeliveredOrdersBy(Supplier supplier, WarehouseEntity warehouse)
        {
            // The exists subquery keeps only orders with at least one line whose delivered
            // quantity is below the ordered one. Fully delivered orders and orders with no lines
            // therefore drop out, and the oldest order date comes first.
            return Session.CreateQuery("select o from PurchaseOrder o where o.Supplier = :supplier and o.Warehouse = :warehouse"
                                       + " and exists (from PurchaseOrderLine l where l in elements(o.lines)"
                                       + " and l.DeliveredQuantityInPurchaseUnit < l.OrderedQuantityInPurchaseUnit) order by o.OrderDate")
                .SetEntity("supplier", supplier)
                .SetEntity("warehouse", warehouse)
                .List<PurchaseOrder>();
        }
    }

    public class NHLotRepository : NHRepository<Lot>, ILotRepository
    {
        public void Add(Lot lot)
        {
            Session.Save(lot);
        }

        /// <summary>The product's lot with the number, made and stored when there is none.</summary>
        public Lot GetOrCreate(string number, Product product)
        {
            // Matches the exact number together with the same product entity, so equal numbers on
            // different products are separate lots.
            var lot = Session.Query<Lot>().FirstOrDefault(x => x.Number == number && x.Product == product);
            if (lot != null)
                return lot;
            lot = new Lot { Number = number, Product = product };
            // The new lot is saved into the current session before it is returned, so the caller
            // gets a persistent instance.
            Session.Save(lot);
            return lot;
        }
    }
}
