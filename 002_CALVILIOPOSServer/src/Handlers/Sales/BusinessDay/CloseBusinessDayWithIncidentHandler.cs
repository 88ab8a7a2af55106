/*
 * Closes a point of sale's business day even when the cash count does not match, attaching the
 * request's incident to the close-out. Handle runs in one transaction. It subscribes audit
 * callbacks for the day-closed and system-day-closed events and ends any training session. It
 * lowers the request's amount by the money that session held, then builds the total report and
 * closes the day with that amount, its preview and the incident. After commit, myAgoraManager is
 * woken.
 */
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
using System;

namespace CALVILIO.POS.Server.Handlers.Sales.BusinessDay
{
    public class CloseBusinessDayWithIncidentHandler : AbstractMessageHandler<CloseDayWithIncidentRequest>
    {
        private readonly IAuditEventDAO auditory;
        private readonly IPosRepository posRepository;
        private readonly IUserRepository userRepository;
        private readonly IBalanceReportGenerator balanceGenerator;
        private readonly IAccountingReportPrintingService reportPrintingService;
        private readonly IMyAgoraManager myAgoraManager;
        private readonly ITrainingSessionService trainingService;

        public CloseBusinessDayWithIncidentHandler(IAuditEventDAO auditory, IPosRepository posRepository,
            IUserRepository userRepository, IBalanceReportGenerator balanceGenerator, IAccountingReportPrintingService reportPrintingService, 
            IMyAgoraManager myAgoraManager, ITrainingSessionService trainingService)
        {
            this.auditory = auditory;
            this.posRepository = posRepository;
            this.userRepository = userRepository;
            this.balanceGenerator = balanceGenerator;
            this.reportPrintingService = reportPrintingService;
            this.myAgoraManager = myAgoraManager;
            this.trainingService = trainingService;
        }

        /// <summary>
        /// There is no comparison against CurrentAmount here, so the day is closed whatever amount
        /// is sent.
        /// </summary>
        public override AbstractMessage Handle(CloseDayWithIncidentRequest request)
        {
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                On<SystemDayClosedEvent>(e => AuditSystemClosedEvent(e, request));
                On<DayClosedEvent>(e => AuditDayClosedEvent(e, request));

                var pos = posRepository.FindById(request.PosId);
                var user = userRepository.FindById(request.UserId);
                var oldCurrentAmount = pos.CurrentAmount;
                trainingService.CloseSession(pos, false);
                var trainingSessionAmount = oldCurrentAmount - pos.CurrentAmount;
                // The request object itself is changed. For example, a declared 300 with a
                // training session holding 20 becomes 280. Every later read of request.Amount sees
                // 280, including the audit callback below if it runs after this line.
                request.Amount = request.Amount - trainingSessionAmount;
                var report = balanceGenerator.GenerateTotal(pos, user, request.Amount);
                var preview = reportPrintingService.GetTotalBalancePrintPreview(report);
                pos.CloseDay(new CloseDayParams( user, request.Amount, preview)
                    .WithIncident(request.Incident));

                transaction.Commit();
            }

            myAgoraManager.Awake();

            return new CloseDayWithIncidentResponse();
        }

        private void AuditDayClosedEvent(DayClosedEvent @event, CloseDayWithIncidentRequest message)
        {
            auditory.Register(Audit
                .Event(AuditEventType.BusinessDayWithIncidentClosed, message)
                .Text(Res.Msg.MSG_BUSINESS_DAY_WITH_INCIDENT_CLOSED, Audit.String(@event.CloseOut.Pos), @event.CloseOut.BusinessDay, message.Amount)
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
