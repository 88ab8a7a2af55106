/*
 * Gives the client a blank lot to fill in: a new Lot is mapped to the edition DTO and nothing is
 * stored.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Warehouse.Lots
{
    public class CreateLotHandler : AutoCommitMessageHandler<CreateLotRequest>
    {
        private readonly IMapper<Lot, LotForEditionDTO> mapper;

        public CreateLotHandler(IMapper<Lot, LotForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(CreateLotRequest request)
        {
            // The DTO's starting values come from whatever the Lot constructor and the mapper set.
            return new CreateLotResponse { Data = mapper.Map(new Lot()) };
        }
    }
}
