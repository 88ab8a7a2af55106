/*
 * Closes a point of sale's business day when the counted amount matches what the point of sale
 * holds. Handle opens a transaction and registers callbacks for the day-closed and
 * system-day-closed events. It loads the point of sale and the user, runs Close, and commits.
 * Close ends any training session first and removes its money from the amount, then builds the
 * total report and preview that CloseDay receives. After the transaction, myAgoraManager is woken
 * whether or not the close succeeded.
 */
using System;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.BusinessDay.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.Sales.BusinessDay
{
    public class CloseBusinessDayHandler : AbstractMessageHandler<CloseBusinessDayRequest>
    {
        private readonly IPosRepository posRepository;
        private readonly IAuditEventDAO auditory;
        private readonly IUserRepository userRepository;
        private readonly IBalanceReportGenerator balanceGenerator;
        private readonly IAccountingReportPrintingService reportPrintingService;
        private readonly ITrainingSessionService trainingService;
        private readonly IMyAgoraManager myAgoraManager;

        public CloseBusinessDayHandler(IPosRepository posRepository, IAuditEventDAO auditory,
            IUserRepository userRepository, IBalanceReportGenerator balanceGenerator, IAccountingReportPrintingService reportPrintingService,
            IMyAgoraManager myAgoraManager, ITrainingSessionService trainingService)
            : base()
        {
            this.posRepository = posRepository;
            this.auditory = auditory;
            this.userRepository = userRepository;
            this.balanceGenerator = balanceGenerator;
            this.reportPrintingService = reportPrintingService;
            this.myAgoraManager = myAgoraManager;
            this.trainingService = trainingService;
        }

        public override AbstractMessage Handle(CloseBusinessDayRequest request)
        {
            bool result;
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                // The callbacks are registered before Close runs, so events raised while the day
                // is closed are audited inside the same transaction.
                On<SystemDayClosedEvent>(e => AuditSystemClosedEvent(e, request));
                On<DayClosedEvent>(e => AuditPosCloseOutEvent(e, request));
                var pos = posRepository.FindById(request.PosId);
                var user = userRepository.FindById(request.UserId);
                // A false result still reaches the commit and the Awake call. Success in the
                // response is the only sign that nothing was closed.
                result = Close(pos, user, request.Amount);
                transaction.Commit();
            }

            // Awake is called outside the using block, so it runs only after the transaction has
            // been committed and disposed.
            myAgoraManager.Awake();

            return new CloseBusinessDayResponse{ Success = result };
        }

        /// <summary>
        /// The amount check uses the balance before the training session is closed. The amount
        /// stored in the close-out uses the balance after.
        /// </summary>
        private bool Close(Pos pos, User user, decimal amount)
        {
            // This is exact decimal equality. A counted 99.99 against a held 100.00 returns false,
            // and no session, report or close-out is touched.
            if (pos.CurrentAmount != amount)
                return false;
            var oldCurrentAmount = pos.CurrentAmount;
            trainingService.CloseSession(pos, false);
            // The training session's money is removed by CloseSession. For example, if
            // CurrentAmount is 500 and becomes 450 after the call, trainingSessionAmount is 50. A
            // matching amount of 500 is then reduced to 450 for the report and the close-out.
            var trainingSessionAmount = oldCurrentAmount - pos.CurrentAmount;
            amount = amount - trainingSessionAmount;
            var report = balanceGenerator.GenerateTotal(pos, user, amount);

            var preview = reportPrintingService.GetTotalBalancePrintPreview(report);
            // The preview is stored with the close-out. The system-day-closed audit later reads it
            // back as its details.
            pos.CloseDay(new CloseDayParams(user, amount, preview));

            return true;
        }

        /// <summary>
        /// The text takes the recorded ActualEndAmount from the close-out, not the amount the
        /// request sent.
        /// </summary>
        private void AuditPosCloseOutEvent(DayClosedEvent @event, AbstractMessage message)
        {
            auditory.Register(Audit
                .Event(AuditEventType.BusinessDayClosed, message)
                .Text(Res.Msg.MSG_BUSINESS_DAY_CLOSED, Audit.String(@event.CloseOut.Pos), @event.CloseOut.Pos.BusinessDay,
                    @event.CloseOut.ActualEndAmount)
                .Details(Audit.Details(@event.CloseOut)));
        }

        private void AuditSystemClosedEvent(SystemDayClosedEvent @event, AbstractMessage message)
        {
            auditory.Register(Audit
                .Event(AuditEventType.SystemDayClosed, message)
                .Text(Res.Msg.MSG_SYSTEM_DAY_CLOSED, @event.CloseOut.Number, @event.CloseOut.BusinessDay)
                .Details(@event.CloseOut.Preview));
        }
    }
}
