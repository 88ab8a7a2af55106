/*
 * Lists all points of sale for system management. Inside a transaction it loads every Pos, maps
 * each one to a PosInListDTO with the injected mapper and returns them in a GetAllPosResponse.
 */
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Model;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.IntegrationServices;
using System.Linq;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Bus.Common.Messages;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PointOfSales
{
    public class GetAllPosHandler : AbstractMessageHandler<GetAllPosRequest>
    {
        private readonly IPosRepository repository;
        private readonly IMapper<Pos, PosInListDTO> mapper;

        public GetAllPosHandler(IPosRepository repository, IMapper<Pos, PosInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(GetAllPosRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var entities = this.repository.FindAll();
                var modelObjects = entities.Select(pos => this.mapper.Map(pos));
				// ToArray runs the deferred mapping here, before Commit and while the transaction
				// is still open, so every entity is read inside the unit of work.
				var response = new GetAllPosResponse { All = modelObjects.ToArray() };
                tx.Commit();

                return response;
            }
        }
    }
}
