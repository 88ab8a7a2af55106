/*
 * Force-closes the business day of point-of-sale terminals, either a caller-given list of terminal
 * ids or every terminal whose day is still open, acting as a given user or the first admin. Both
 * public entry points resolve entities from the repositories and then share one private loop. For
 * each terminal, that loop registers a DayClosedEvent handler that writes a forced-close audit
 * entry carrying the sender. It then checks that the day is still open and closes it. Closing ends
 * any training session, builds a total balance report and its print preview, and calls the
 * terminal's CloseDay with forced parameters.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Events;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Infrastructure.System;

namespace CALVILIO.POS.Server.Services.Impl
{
    public class ForzeCloseDayService : IForzeCloseDayService
    {
        private readonly IUserRepository userRepository;
        private readonly IPosRepository posRepository;
        private readonly IBalanceReportGenerator balanceGenerator;
        private readonly IAccountingReportPrintingService reportPrintingService;
        private readonly IAuditEventDAO auditory;
        private readonly ISystemEnvironment environment;
        private readonly IMachineIdGenerator machineIdGenerator;
        private readonly ITrainingSessionService trainingService;

        public ForzeCloseDayService(
            IUserRepository userRepository,
            IPosRepository posRepository,
            IBalanceReportGenerator balanceGenerator,
            IAccountingReportPrintingService reportPrintingService,
            IAuditEventDAO auditory,
            ISystemEnvironment environment,
            IMachineIdGenerator machineIdGenerator,
            ITrainingSessionService trainingService)
        {
            this.userRepository = userRepository;
            this.machineIdGenerator = machineIdGenerator;
            this.trainingService = trainingService;
            this.environment = environment;
            this.auditory = auditory;
            
            this.reportPrintingService = reportPrintingService;
            this.balanceGenerator = balanceGenerator;
            this.posRepository = posRepository;
        }

        public void CloseDay(int userId, IEnumerable<int> posIds, SenderDTO sender)
        {
            // Select is deferred, so each FindById runs only when the loop in the private CloseDay
            // reaches that id, after earlier terminals have been closed.
            var allPos = posIds.Select(id => posRepository.FindById(id));
            var user = userRepository.FindById(userId);

            CloseDay(user, allPos, sender);
        }

        public void CloseAllOpenPos()
        {
            var allPos = posRepository.FindAll().Where(x => x.IsDayOpened);
            // First throws InvalidOperationException if no user has an admin profile.
            var user = userRepository.FindAll().First(x => x.Profile.IsAdmin);
            // allPos is a deferred query: building the sender enumerates it twice through First,
            // and CloseDay enumerates it again. With no open terminal, First throws before any
            // close is attempted.
            var sender = GetSenderForAutoClose(user, allPos);
            CloseDay(user, allPos, sender);
        }

        private void CloseDay(User user, IEnumerable<Pos> allPos, SenderDTO sender)
        {
            foreach (var pos in allPos)
            {
                // The registration is disposed at the end of each iteration, so the audit handler
                // only covers this terminal's close and always records the sender passed in.
                using (DomainEvents.Register<DayClosedEvent>(x => AuditOnDayClosedEvent(x, sender)))
                {
                    // A terminal found already closed throws DomainException, which stops the
                    // loop; terminals earlier in the sequence have already been closed by then.
                    if (!pos.IsDayOpened)
                    {
                        throw new DomainException(Localize.Text(Msg.MSG_POS_HAS_BEEN_CLOSED_BY_ANOTHER_USER, pos.Name));
                    }

                    Close(pos, user);
                }
            }
        }

        private void Close(Pos pos, User user)
        {
            // The training session is closed before the balance is generated, so the report is
            // built after it ends.
            trainingService.CloseSession(pos, true);
            var balanceReport = balanceGenerator.GenerateTotal(pos, user, null);
            var printPreview = reportPrintingService.GetTotalBalancePrintPreview(balanceReport);
            // The close parameters carry the user, the terminal's current amount and the rendered
            // preview, and are flagged as forced.
            pos.CloseDay(new CloseDayParams(user, pos.CurrentAmount, printPreview).Forced());
        }

        private SenderDTO GetSenderForAutoClose(User adminUser, IEnumerable<Pos> allPos)
        {
            return new SenderDTO
            {
                UserId = adminUser.Id,
                UserName = adminUser.Name,

                PosId = allPos.First().Id,
                PosName = allPos.First().Name,

                ApplicationName = environment.ApplicationName,

                MachineId = machineIdGenerator.Generate(),
                MachineName = environment.MachineName,

                ApplicationVersion = environment.ApplicationVersion,

                LanguageCode = adminUser.LanguageCode
            };
        }

        /// <summary>
        /// Runs when the terminal raises DayClosedEvent inside Close. It logs a ForzedDayClosed
        /// event naming the terminal and the business day taken from the close-out, with the
        /// close-out as details.
        /// </summary>
        private void AuditOnDayClosedEvent(DayClosedEvent @event, SenderDTO sender)
        {
            auditory.Register(Audit.Event(AuditEventType.ForzedDayClosed, sender)
                .Text(Msg.MSG_FORZED_CLOSE, Audit.String(@event.CloseOut.Pos), @event.CloseOut.BusinessDay)
                .Details(Audit.Details(@event.CloseOut)));
        }
    }
}
