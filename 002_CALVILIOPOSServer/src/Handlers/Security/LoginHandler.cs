/*
 * Authenticates a login request against a point of sale and a user, and returns a session for
 * them. Handle opens a transaction, finds the POS by id and fills a SenderDTO.
 * HandleLoginOnValidPos then looks up the user, checks the password and registers an audit event
 * for each outcome. The submitted password may start with a '*' marker: one static helper strips
 * it before the comparison, and the other reads it to choose the invoice or checkin profile. The
 * SenderDTO is filled in step by step, so each audit event carries whatever POS and user details
 * were known at that point.
 */
using System;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.Security.Messages;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;
using Res = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.Security
{
    public class LoginHandler : AbstractMessageHandler<LoginRequest>
    {
        private readonly IPosRepository posRepository;
        private readonly IUserRepository userRepository;
        private readonly ISessionDTOFactory factory;
        private readonly IAuditEventDAO auditory;

        public LoginHandler(
            IPosRepository posRepository,
            IUserRepository userRepository,
            IAuditEventDAO auditory,
            ISessionDTOFactory factory)
        {
            this.posRepository = posRepository;
            this.factory = factory;
            this.auditory = auditory;
            this.userRepository = userRepository;
        }

        /// <summary>
        /// Handles the login message, creating a new session if OK.
        /// </summary>
        /// <param name="message">The login request</param>
        /// <returns>The login response</returns>
        public override AbstractMessage Handle(LoginRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var response = new LoginResponse();
                // Sender details start from the request, and the language is the request's default
                // until a user with their own language code is found.
                var senderDetails = new SenderDTO
                {
                    ApplicationName = message.Sender.ApplicationName,
                    MachineId = message.Sender.MachineId,
                    MachineName = message.Sender.MachineName,
                    LanguageCode = message.DefaultLanguageCode,
                };

                var pos = posRepository.FindById(message.PosId);
                // An unknown POS ends the request with an exception instead of a failed response,
                // and the transaction is never committed.
                if (pos == null)
                {
                    throw new DomainException(
                        Localize.Text(Res.MSG_POS_BY_ID_NOT_FOUND, message.PosId));
                }

                senderDetails.PosId = pos.Id;
                senderDetails.PosName = pos.Name;

                response.Session = HandleLoginOnValidPos(message, senderDetails, pos);
                // Success is true only when a session was created; unknown users and wrong
                // passwords give a response whose session is null.
                response.Success = response.Session != null;

                tx.Commit();
                return response;
            }
        }

        private SessionDTO HandleLoginOnValidPos(
            LoginRequest message,
            SenderDTO senderDetails,
            Pos pos)
        {
            var user = userRepository.FindByName(message.UserName);
            // An unknown user name is audited with only the request and POS details, since no user
            // id is known yet.
            if (user == null)
            {
                auditory.Register(Audit.Event(AuditEventType.RegisterLoginFailed, senderDetails)
                    .Text(Res.MSG_UNKNOWN_USER, message.UserName));
                return null;
            }

            senderDetails.UserId = user.Id;
            senderDetails.UserName = user.Name;

            if (!string.IsNullOrEmpty(user.LanguageCode))
            {
                senderDetails.LanguageCode = user.LanguageCode;
            }

            string tmp = GetPasswordWithoutProfileIndicator(message.UserPassword);

            // The stored password is compared with the submitted one after the leading marker is
            // stripped, so "*1234" and "1234" both match a stored "1234".
            if (user.Password != tmp)
            {
                auditory.Register(Audit.Event(AuditEventType.RegisterLoginFailed, senderDetails)
                    .Text(Res.MSG_USER_PASSWORD_INVALID, message.UserName));
                return null;
            }

            auditory.Register(
                Audit.Event(AuditEventType.RegisterUserLogin, senderDetails)
                    .Text(Res.MSG_USER_LOGGED_IN, Audit.String(user)));

            // The profile is read from the original password, not the trimmed one, because the
            // marker is what decides it; the language passed on is the user's when set, otherwise
            // the request default.
            var profile = GetProfileFromSubmittedPassword(message.UserPassword);
            return factory.Create(pos, user, profile, senderDetails.LanguageCode);
        }

        /// <summary>
        /// Remove any character at the beginning that is a mark to workaround some topaz bean limitation.
        /// </summary>
        private static string GetPasswordWithoutProfileIndicator(string password)
        {
            // TrimStart removes every leading '*', so "**ab" becomes "ab", while a '*' later in
            // the password is kept.
            return password.TrimStart('*');
        }

        /// <summary>
        /// If the password starts by *, we create a session for invoice profile. If not, we create for checkin profile.
        /// </summary>
        private static InvoiceProfile GetProfileFromSubmittedPassword(string password)
        {
            // Only the first character is checked: "*ab" gives Invoice, and "ab" gives Checkin.
            if (!password.StartsWith("*")) return InvoiceProfile.Checkin;

            return InvoiceProfile.Invoice;
        }
    }
}
