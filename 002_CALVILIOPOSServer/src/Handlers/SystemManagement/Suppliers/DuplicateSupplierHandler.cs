/*
 * Builds an unsaved copy of an existing supplier for the client to edit. The supplier is loaded
 * and mapped to its edition DTO. The DTO then gets id 0 and a localized copy-of fiscal name. The
 * transaction is rolled back, so the handler returns data without writing anything.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Suppliers
{
    public class DuplicateSupplierHandler:AbstractMessageHandler<DuplicateSupplierRequest>
    {
        private readonly ISupplierRepository repository;
        private readonly IMapper<Supplier, SupplierForEditionDTO> mapper;

        public DuplicateSupplierHandler(ISupplierRepository repository, IMapper<Supplier,SupplierForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(DuplicateSupplierRequest message)
        {
            AbstractMessage response;
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                var entity = repository.FindById(message.Id);

                var duplicatedSupplier = mapper.Map(entity);

                // Id 0 marks the DTO as a new supplier rather than the source. Only the DTO is
                // changed here, never the loaded entity.
                duplicatedSupplier.Id = 0;
                duplicatedSupplier.FiscalName = Localize.Text(Res.Msg.MSG_COPY_OF, duplicatedSupplier.FiscalName);

                // Rollback rather than Commit: the work is read-only, so anything tracked while
                // loading or mapping is discarded.
                transaction.Rollback();

                response = new DuplicateSupplierResponse {Data = duplicatedSupplier};
            }

            return response;
        }

    }
}
