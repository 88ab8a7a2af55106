/*
 * Validates an audit query submitted for saving and reports each problem as a localized
 * notification message instead of rejecting the request. Process hands the query DTO to
 * GetValidationMessages, which checks the name and the event selection and collects one message
 * per failed rule. The response always carries the array, which is empty when every check passes.
 * Besides the request, the only data read is the full list of stored audit queries, used for the
 * duplicate-name check.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.Handlers.Security
{
    public class ValidateAuditQueryHandler : AutoCommitMessageHandler<ValidateAuditQueryRequest>
    {
        private readonly IAuditQueryDAO dao;

        public ValidateAuditQueryHandler(IAuditQueryDAO dao)
        {
            this.dao = dao;
        }

        protected override AbstractMessage Process(ValidateAuditQueryRequest request)
        {
            var response = new ValidateAuditQueryResponse();

            response.Notification = new NotificationDTO { Messages = GetValidationMessages(request.Data) };
            
            return response;
        }

        private NotificationMessageDTO[] GetValidationMessages(Bus.Security.DTOs.AuditQueryDTO query)
        {
            var validationMessages = new List<NotificationMessageDTO>();

            // The three name checks are exclusive, so at most one name message is produced, and
            // the duplicate lookup runs only for a non-empty name with no invalid file-name
            // characters.
            if(string.IsNullOrEmpty(query.Name))
            {
                validationMessages.Add(new NotificationMessageDTO
                {
                    PropertyName = "Name",
                    MessageText = Localize.Text(Res.Msg.MSG_AUDIT_QUERY_NAME_CANNOT_BE_EMPTY)
                });
            }
            else if(query.Name.ToCharArray().Intersect(Path.GetInvalidFileNameChars()).Any())
            {
                // The message lists every character from Path.GetInvalidFileNameChars, joined by
                // spaces and inserted into the localized text through FormatWith.
                validationMessages.Add(new NotificationMessageDTO
                {
                    PropertyName = "Name",
                    MessageText = Localize.Text(Res.Msg.MSG_AUDIT_QUERY_INVALID_CHARACTERS).FormatWith(string.Join(" ", Path.GetInvalidFileNameChars().Select(x => x.ToString()).ToArray()))
                });
            }
            else if(query.Name != query.OriginalName)
            {
                // Stored queries named like OriginalName are skipped so a renamed query is not
                // matched against itself; e.g. renaming "Sales" to "Voids" fails only if some
                // other query is already called "Voids".
                if(dao.GetAll().Where(x => x.Name != query.OriginalName).Any(x => x.Name == query.Name))
                {
                    validationMessages.Add(new NotificationMessageDTO
                    {
                        PropertyName = "Name",
                        MessageText = Localize.Text(Res.Msg.MSG_AUDIT_QUERY_NAME_DUPLICATED)
                    });
                }
            }

            // This check is independent of the name checks, so one request can get two messages.
            if(query.Events.Length == 0)
            {
                validationMessages.Add(new NotificationMessageDTO
                {
                    PropertyName = "Name",
                    MessageText = Localize.Text(Res.Msg.MSG_AT_LEAST_AUDIT_EVENT_MUST_BE_SELECTED)
                });
            }

            return validationMessages.ToArray();
        }
    }
}
