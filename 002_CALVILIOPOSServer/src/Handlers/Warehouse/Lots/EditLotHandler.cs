/*
 * Loads a lot by id and returns it mapped to the edition DTO. It opens and commits its own
 * transaction instead of using the auto-committing base.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Warehouse.Lots
{
    public class EditLotHandler : AbstractMessageHandler<EditLotRequest>
    {
        private readonly ILotRepository repository;
        private readonly IMapper<Lot, LotForEditionDTO> mapper;

        public EditLotHandler(ILotRepository repository, IMapper<Lot, LotForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(EditLotRequest message)
        {
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                Lot lot = repository.FindById(message.Id);
                // Mapping happens before the commit, so the DTO is complete before the transaction
                // ends.
                LotForEditionDTO result = mapper.Map(lot);

                // This handler commits, whereas DuplicateUserProfileHandler rolls back. Returning
                // inside the using block still disposes the transaction.
                transaction.Commit();

                return new EditLotResponse { Data = result };
            }
        }
    }
}
