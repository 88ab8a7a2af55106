/*
 * Lists every warehouse in the repository, mapped to the lighter in-list DTO used for list views.
 */
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Warehouses
{
    public class GetAllWarehousesHandler : Common.AutoCommitMessageHandler<GetAllWarehousesRequest>
    {
        private readonly IWarehouseRepository repository;
        private readonly IMapper<
            Domain.Warehouse.Warehouse,
            Bus.SystemManagement.DTOs.WarehouseInListDTO> mapper;

        public GetAllWarehousesHandler(
            IWarehouseRepository repository,
            IMapper<
                Domain.Warehouse.Warehouse,
                Bus.SystemManagement.DTOs.WarehouseInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override Bus.Common.Messages.AbstractMessage Process( GetAllWarehousesRequest request )
        {
            // Select is deferred; the mapping runs only when ToArray enumerates it, and an empty
            // repository gives an empty array rather than null.
            var list = repository.FindAll().Select( 
                supplier => mapper.Map( supplier ) );
            return new GetAllWarehousesResponse { All = list.ToArray() };
        }
    }
}
