/*
 * Deletes a point of sale after checking that the deletion leaves a usable set behind. All POS are
 * loaded and the target is picked by id. ValidatePosToDelete throws a DomainException when a rule
 * fails. Only after validation is the POS deleted and an audit event with its description
 * registered.
 */
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using System.Collections.Generic;
using System.Linq;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PointOfSales
{
	public class DeletePosHandler : AutoCommitMessageHandler<DeletePosRequest>
	{
		private readonly IPosRepository repository;
		private readonly IAuditEventDAO auditory;

		public DeletePosHandler(IPosRepository repository, IAuditEventDAO auditory)
		{
			this.repository = repository;
			this.auditory = auditory;
		}

		protected override AbstractMessage Process(DeletePosRequest message)
		{
			IList<Pos> posList = repository.FindAll();

			Pos posToDelete = posList.FirstOrDefault(pos => pos.Id == message.Id);

			ValidatePosToDelete(posList, posToDelete);

			repository.Delete(posToDelete);

            auditory.Register(Audit.Event(AuditEventType.DeletedPos, message).Text(Msg.MSG_POS_DELETED, Audit.String(posToDelete)));

			return new DeletePosResponse();
		}

		private void ValidatePosToDelete(IEnumerable<Pos> posList, Pos posToDelete)
		{
			// The last remaining POS can never be deleted. This check uses the count of all POS,
			// not which one was requested.
			if (posList.Count() == 1)
			{
				throw new DomainException(Localize.Text(Msg.MSG_UNIQUE_POS_CANNOT_BE_DELETED));
			}

            // At least one remaining POS must allow cash transactions. Suppose A allows cash and B
            // does not. Deleting A leaves only B, so All returns true and the deletion is refused.
            // Deleting B leaves A, so it is allowed.
            bool allOtherPosAreNonCashTransactionCapable = posList.Where(p => p.Id != posToDelete.Id).All(p => !p.AllowCashTransactions);
            if (allOtherPosAreNonCashTransactionCapable)
            {
                throw new DomainException(Localize.Text(Msg.MSG_AT_LEAST_ONE_POST_MUST_ALLOW_CASH_TRANSACTIONS));
            }
        }
	}
}
