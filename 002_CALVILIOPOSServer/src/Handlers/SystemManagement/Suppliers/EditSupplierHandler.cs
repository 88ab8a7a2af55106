/*
 * Loads one supplier by id and returns it mapped to the edition DTO. The read and the mapping run
 * inside a UnitOfWork transaction that is committed once the DTO exists.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Suppliers
{
    public class EditSupplierHandler:AbstractMessageHandler<EditSupplierRequest>
    {
        private readonly ISupplierRepository repository;
        private readonly IMapper<Supplier, SupplierForEditionDTO> mapper;

        public EditSupplierHandler(ISupplierRepository repository, IMapper<Supplier,SupplierForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(EditSupplierRequest message)
        {
            EditSupplierResponse response;    

            using(var transaction=UnitOfWork.Current.BeginTransaction() )
            {
                var entity = repository.FindById(message.Id);

                // The mapper runs before Commit, so every entity property it reads is read while
                // the transaction is still open.
                response = new EditSupplierResponse
                               {
                                   Data=mapper.Map(entity)
                               };

                // Commit is the last step. If FindById or the mapper throws, control leaves the
                // using block without reaching Commit, and the exception goes to the caller.
                transaction.Commit();
            }

            return response;

        }


    }
}
