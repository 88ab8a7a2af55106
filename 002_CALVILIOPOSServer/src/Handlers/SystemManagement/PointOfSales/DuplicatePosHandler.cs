/*
 * Returns an edition DTO that copies an existing point of sale under a new name, without storing
 * anything. The POS is loaded by id inside a transaction and mapped. The DTO gets Id 0 and a
 * localized copy-of name, and the transaction is rolled back before the DTO is returned.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PointOfSales
{
	public class DuplicatePosHandler : AbstractMessageHandler<DuplicatePosRequest>
	{
		private readonly IPosRepository repository;
		private readonly IMapper<Pos, PosForEditionDTO> mapper;

		public DuplicatePosHandler(IPosRepository repository, IMapper<Pos, PosForEditionDTO> mapper)
		{
			this.repository = repository;
			this.mapper = mapper;
		}

		public override AbstractMessage Handle(DuplicatePosRequest message)
		{
			PosForEditionDTO duplicatedPos;
			using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
			{
				Pos posToDuplicate = repository.FindById(message.Id);
				duplicatedPos = mapper.Map(posToDuplicate);
				duplicatedPos.Id = 0;
				duplicatedPos.Name = Localize.Text(Msg.MSG_COPY_OF, duplicatedPos.Name);

				// The transaction served only the read, so it is rolled back instead of committed.
				// The response is built after the using block has closed it.
				transaction.Rollback();
			}

			return new DuplicatePosResponse {Data = duplicatedPos};
		}
	}
}
