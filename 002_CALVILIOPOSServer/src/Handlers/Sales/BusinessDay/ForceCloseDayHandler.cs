/*
 * Force-closes the business day for a list of point-of-sale ids on behalf of a user, then wakes
 * myAgoraManager. The close runs in a transaction that is committed before Awake is called. Awake
 * therefore runs only after the close has been committed, and not at all if the close fails.
 */
namespace CALVILIO.POS.Server.Handlers.Sales.BusinessDay
{
    using CALVILIO.POS.Bus.Common.Messages;
    using CALVILIO.POS.Bus.Sales.BusinessDay.Messages;
    using CALVILIO.POS.Server.Handlers.Common;
    using CALVILIO.POS.Server.Services;
    using CALVILIO.Stack.Persistence;
    using ForceCloseDayRequest = CALVILIO.POS.Bus.Sales.BusinessDay.Messages.ForceCloseDayRequest;

    public class ForceCloseDayHandler : AbstractMessageHandler<ForceCloseDayRequest>
    {
        private readonly IForzeCloseDayService forzeCloseDayService;
        private readonly IMyAgoraManager myAgoraManager;

        /// <summary>
        /// The IAuditEventDAO parameter is accepted but not stored.
        /// </summary>
        public ForceCloseDayHandler(IAuditEventDAO auditory, IMyAgoraManager myAgoraManager, IForzeCloseDayService forzeCloseDayService)
        {
            this.forzeCloseDayService = forzeCloseDayService;
            this.myAgoraManager = myAgoraManager;
        }

        public override AbstractMessage Handle(ForceCloseDayRequest request)
        {
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                // If CloseDay throws, Commit is skipped, the using block disposes the transaction
                // and the exception leaves Handle before Awake is reached.
                forzeCloseDayService.CloseDay(request.UserId, request.PosIds, request.Sender);
                transaction.Commit();
            }
            // Awake is called outside the using block, after the transaction has been committed
            // and disposed.
            myAgoraManager.Awake();

            return new ForceCloseDayRequest();
        }
    }
}
