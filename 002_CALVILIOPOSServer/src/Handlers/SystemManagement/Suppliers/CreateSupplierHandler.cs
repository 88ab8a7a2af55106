/*
 * Supplies a blank supplier for editing. A new Supplier is mapped to its edition DTO inside a
 * transaction, the transaction is committed and the DTO is returned. No repository is involved, so
 * nothing here saves the supplier. The DTO carries whatever values a new Supplier starts with.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Suppliers
{
    public class CreateSupplierHandler : AbstractMessageHandler<CreateSupplierRequest>
    {
        private readonly IMapper<Supplier, SupplierForEditionDTO> mapper;

        public CreateSupplierHandler(IMapper<Supplier, SupplierForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(CreateSupplierRequest message)
        {
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                SupplierForEditionDTO supplier = mapper.Map(new Supplier());

                transaction.Commit();

                return new CreateSupplierResponse {Data = supplier};
            }
        }
    }
}
