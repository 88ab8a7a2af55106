/*
 * Checks an ESC/POS template edited by the client and returns each problem as a per-property
 * notification message, saving nothing. The name must be non-blank and unique among stored
 * templates, ignoring case. The language must be set, and the configuration must have a non-empty
 * id. Header and footer text elements must not contain angle brackets. Every check runs, so
 * several messages can come back together; an empty array means the template passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PrintTemplates
{
 [AutoCommitAttribute]
[HandlessAttribute(typeof(ValidateEscPosTemplateRequest))]
public class ValidateEscPosTemplateHandler :
    AbstractMessageHandler<ValidateEscPosTemplateRequest>
    {
    private readonly IPrintTemplateRepository repository;

    public ValidateEscPosTemplateHandler(IPrintTemplateRepository repository)
        {
        this.repository = repository;
        }

    public override AbstractMessage Handle(ValidateEscPosTemplateRequest message)
        {

        using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
            EscPosTemplateForEditionDTO dto = message.Data;
            var messagesList = new List<NotificationMessageDTO>();
            var templates = repository.FindAll<EscPosTemplate>();

            // Only a blank name skips the uniqueness test. A non-blank name is trimmed and
            // lowercased, then compared against every stored name except the template with the
            // same id. So re-saving a template under its own name passes, while "Receipt " clashes
            // with a stored "receipt".
            if (string.IsNullOrEmpty(dto.Name.Trim()))
                {
                messagesList.Add(new NotificationMessageDTO { PropertyName = "Name", MessageText = Localize.Text(Res.Msg.MSG_TEMPLATE_NAME_SHOULD_BE_NOT_BE_EMPTY) });
                }
            else if (templates.Any(n => n.Name.ToLower() == dto.Name.Trim().ToLower() && n.Id != dto.Id))
                {
                messagesList.Add(new NotificationMessageDTO { PropertyName = "Name", MessageText = Localize.Text(Res.Msg.MSG_TEMPLATE_NAME_SHOULD_BE_UNIQUE) });
                }

            if (string.IsNullOrEmpty(dto.Language))
                {
                messagesList.Add(new NotificationMessageDTO { PropertyName = "Language", MessageText = Localize.Text(Res.Msg.MSG_TEMPLATE_LANGUAGE_IS_REQUIRED) });
                }

            // A configuration whose id is Guid.Empty is reported as an empty template body.
            if (message.Data.Configuration.Id == Guid.Empty)
                {
                messagesList.Add(new NotificationMessageDTO { PropertyName = "Configuration", MessageText = Localize.Text(Res.Msg.MSG_TEMPLATE_BODY_SHOULD_NOT_BE_EMPTY) });
                }

            CheckInvalidChars("Header", message.Data.Header, messagesList);
            CheckInvalidChars("Footer", message.Data.Footer, messagesList);

            var response = new ValidateEscPosTemplateResponse();
            response.Notification = new NotificationDTO();
            response.Notification.Messages = messagesList.ToArray();
            // Commit runs even though nothing changes; the transaction only wraps the repository
            // read.
            transaction.Commit();

            return response;
            }
        }

    private static void CheckInvalidChars(string propertyName, IEnumerable<TemplateElementDTO> list, ICollection<NotificationMessageDTO> messages)
        {
        // Only Text elements are inspected. A single element containing '<' or '>' is enough to
        // fail, and at most one message is added per property, however many elements fail.
        var containsInvalidChars = list.Any(x => x.Type == TemplateElementType.Text && (x.Text.Contains("<") || x.Text.Contains(">")));

        if (containsInvalidChars)
            {
            messages.Add(new NotificationMessageDTO { PropertyName = propertyName, MessageText = Localize.Text(Res.Msg.MSG_TEMPLATE_TEXT_ELEMENT_HAS_INVALID_CHARACTERS) });
            }
        }
    }
}
