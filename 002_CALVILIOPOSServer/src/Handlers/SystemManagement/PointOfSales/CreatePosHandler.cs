/*
 * Produces a blank point-of-sale form. A new Pos with an empty name is mapped into the edition DTO
 * without being saved, inside a transaction the handler opens and commits itself.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PointOfSales
{
    public class CreatePosHandler : AbstractMessageHandler<CreatePosRequest>
    {
        private readonly IMapper<Pos, PosForEditionDTO> mapper;

        public CreatePosHandler(IMapper<Pos, PosForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(CreatePosRequest message)
        {
            using (IGenericTransaction t = UnitOfWork.Current.BeginTransaction())
            {
                // The empty string is passed to the Pos constructor. The entity is never stored,
                // so the client gets only its default values.
                var data = mapper.Map(new Pos(string.Empty));

                t.Commit();

                return new CreatePosResponse
                {
                    Data = data
                };
            }
        }
    }
}
