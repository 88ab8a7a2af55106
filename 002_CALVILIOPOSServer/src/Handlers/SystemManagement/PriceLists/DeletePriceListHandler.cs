/*
 * Removes a price list by Id and records an audit event in the same transaction. Handle loads the
 * entity, deletes it through the repository, registers a PriceListDelete event whose text includes
 * the list's string form, and then commits.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Exceptions;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Common.Localization;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PriceLists
{
    public class DeletePriceListHandler : AbstractMessageHandler<DeletePriceListRequest>
    {
        private readonly IPriceListRepository priceListRepository;
        private readonly IAuditEventDAO auditory;
        
        public DeletePriceListHandler(IPriceListRepository priceListRepository, IAuditEventDAO auditory)
        {
            this.priceListRepository = priceListRepository;
            this.auditory = auditory;
        }

        #region Overrides of AbstractMessageHandler<DeletePriceList>
        
        public override AbstractMessage Handle(DeletePriceListRequest message)
        {
            using(IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                var priceList = priceListRepository.FindById(message.Id);
                priceListRepository.Delete(priceList);

                // The priceList object loaded before Delete is still held in memory, which is why
                // it can describe the removed list in the audit text.
                auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.PriceListDelete, message)
                    .Text(Res.Msg.MSG_PRICE_LIST_DELETED, Audit.String(priceList)));
                // Commit is the last step in the block, after both the deletion and the audit
                // registration.
                tx.Commit();
            }

            // The response carries no data and is built after the transaction has been disposed.
            return new DeletePriceListResponse();
        }

        #endregion
    }
}
