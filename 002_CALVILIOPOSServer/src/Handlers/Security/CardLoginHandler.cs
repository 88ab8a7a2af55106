/*
 * Logs a user in by card at a given point of sale. Inside one transaction, it checks that the Pos
 * exists, builds sender details from the request, resolves the user by card number and, on
 * success, creates a session for that Pos and user. Both an unknown card and a successful login
 * are audited. The response's Success flag reflects whether a session was produced.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common;

namespace CALVILIO.POS.Server.Handlers.Security
{
    public class CardLoginHandler : AbstractMessageHandler<CardLoginRequest>
    {
        private readonly IPosRepository posRepository;
        private readonly IUserRepository userRepository;
        private readonly ISessionDTOFactory factory;
        private readonly IAuditEventDAO auditory;

        public CardLoginHandler(IPosRepository posRepository, IUserRepository userRepository, 
            IAuditEventDAO auditory, ISessionDTOFactory factory)
        {
            this.posRepository = posRepository;
            this.auditory = auditory;
            this.factory = factory;
            this.userRepository = userRepository;
        }

        public override AbstractMessage Handle(CardLoginRequest message)
        {
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                var response = new CardLoginResponse();
                var senderDetails = new SenderDTO
                                    {
                                        ApplicationName = message.Sender.ApplicationName,
                                        MachineId = message.Sender.MachineId,
                                        MachineName = message.Sender.MachineName,
                                        LanguageCode = message.DefaultLanguageCode
                                    };

                var pos = posRepository.FindById(message.PosId);
                // An unknown PosId is raised as an error rather than treated as a failed login.
                // The DomainException leaves the using block before Commit, and no audit event is
                // written because the user lookup is never reached.
                if (pos == null)
                {
                    throw new DomainException(Localize.Text(Res.Msg.MSG_POS_BY_ID_NOT_FOUND, message.PosId));
                }

                senderDetails.PosId = pos.Id;
                senderDetails.PosName = pos.Name;
                // Success is derived from the session alone. A null session, as for an unknown
                // card, gives Success false, yet the transaction is still committed.
                response.Session = HandleLoginOnValidPos(message, senderDetails, pos);
                response.Success = (response.Session != null);
                transaction.Commit();
                return response;
            }
        }

        private SessionDTO HandleLoginOnValidPos(CardLoginRequest message, SenderDTO senderDetails, Pos pos)
        {
            // For an unknown card, the card number itself goes into the audit text. The sender
            // details used at that point still lack a user id and name.
            var user = userRepository.FindByCardNumber(message.CardNumber);
            if (user == null)
            {
                auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.CardInvalid, senderDetails).
                    Text(Res.Msg.MSG_CARD_INVALID, message.CardNumber));
                return null;
            }

            senderDetails.UserId = user.Id;
            senderDetails.UserName = user.Name;
            // The user's own language code replaces the request's DefaultLanguageCode only when it
            // is not null or empty. For example, a user with code fr switches the session to fr,
            // while a user without a code keeps the request's default.
            if (!string.IsNullOrEmpty(user.LanguageCode))
            {
                senderDetails.LanguageCode = user.LanguageCode;
            }

            auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.UserLogin, senderDetails).
                Text(Res.Msg.MSG_USER_LOGGED_IN, Audit.String(user)));

            // The session is always created with InvoiceProfile.General and with the language
            // chosen above, whatever the user or Pos.
            return factory.Create(pos, user, InvoiceProfile.General, senderDetails.LanguageCode);
        }
    }
}
