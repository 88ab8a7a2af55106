/*
 * Makes one supplier a regular supplier of every product listed in the request and records an
 * audit event for the change. Process loads the products by the ids in the request and the
 * supplier by its id, calls AddRegularSupplier on each loaded product, then registers the audit
 * entry, passing the request both to the event and as its details.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using System.Linq;

namespace CALVILIO.POS.Server.Handlers.Warehouse
{
    public class UpdateRegularSuppliersHandler : AutoCommitMessageHandler<UpdateRegularSuppliersRequest>
    {
        private readonly IProductRepository productRepository;
        private readonly ISupplierRepository supplierRepository;
        private readonly IAuditEventDAO auditory;

        public UpdateRegularSuppliersHandler(
                    IProductRepository productRepository,
                    IAuditEventDAO auditory,
                    ISupplierRepository supplierRepository)
        {
            this.productRepository = productRepository;
            this.auditory = auditory;
            this.supplierRepository = supplierRepository;
        }

        protected override AbstractMessage Process(UpdateRegularSuppliersRequest request)
        {
            var products = productRepository.LoadByIds(request.Products.Select(x => x.Id).ToArray());
            var supplier = supplierRepository.FindById(request.Supplier.Id);

            // The same supplier object is handed to every product, and AddRegularSupplier alone
            // decides what happens when a product already has that supplier.
            foreach (var product in products)
            {
                product.AddRegularSupplier(supplier);
            }

            auditory.Register(Audit.Event(AuditEventType.RegularSuppliersUpdated, request)
                .Text(Res.Msg.MSG_REGULAR_SUPPLIERS_UPDATED)
                .Details(Audit.Details(request)));

            return new UpdateCostPricesResponse();
        }
    }
}
