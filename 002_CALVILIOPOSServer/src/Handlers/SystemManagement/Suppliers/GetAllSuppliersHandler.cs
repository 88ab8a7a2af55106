/*
 * Returns every supplier as list DTOs. FindAll runs inside a UnitOfWork transaction, and each
 * supplier is mapped with the list mapper. The result is turned into an array before the
 * transaction commits. An empty repository yields an empty array rather than null.
 */
using System.Linq;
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
    public class GetAllSuppliersHandler : AbstractMessageHandler<GetAllSuppliersRequest>
    {
        private readonly ISupplierRepository repository;
        private readonly IMapper<Supplier, SupplierInListDTO> mapper;

        public GetAllSuppliersHandler(ISupplierRepository repository, IMapper<Supplier, SupplierInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(GetAllSuppliersRequest message)
        {
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                var suppliers = repository.FindAll();

                // Select is lazy: no mapper call happens on this line, only when ToArray
                // enumerates below.
                var suppliersDTOs = suppliers.Select(supplier => mapper.Map(supplier));

                var getAllSuppliersResponse = new GetAllSuppliersResponse
                                                  {
                                                      All=suppliersDTOs.ToArray()
                                                  };

                transaction.Commit();

                // Returning from inside the using block still disposes the transaction, after the
                // commit above.
                return getAllSuppliersResponse;
            }
        }
    }
}
