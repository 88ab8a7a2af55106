/*
 * Checks a named discount edit form and returns every problem found as a notification message
 * tagged with a property name. An empty message array means the form passed. Nothing is saved.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.NamedDiscounts
{
    public class ValidateNamedDiscountHandler : AutoCommitMessageHandler<ValidateNamedDiscountRequest>
    {
        private readonly INamedDiscountRepository repository;

        public ValidateNamedDiscountHandler(INamedDiscountRepository repository)
        {
            this.repository = repository;
        }

        protected override AbstractMessage Process(ValidateNamedDiscountRequest request)
        {
            var data = request.Data;
            var messages = new List<NotificationMessageDTO>();
            // All discounts are loaded first, for the check that names are unique.
            var discounts = this.repository.FindAll();
            // The range is inclusive: 0 and 100 pass, while -1 and 101 fail.
            if (data.Percentage < 0 || data.Percentage > 100)
                messages.Add(new NotificationMessageDTO
                        {
                            PropertyName = "Percentage",
                            MessageText = Localize.Text(Msg.MSG_NAMED_DISCOUNT_PERCENTAGE_SHOULD_BE_BETWEEN_0_AND_100)
                        });
            // Name, Code and Style.Text are trimmed before the test, so values made only of
            // whitespace count as empty. Each is expected to be non-null.
            if (string.IsNullOrEmpty(data.Name.Trim()))
                messages.Add(new NotificationMessageDTO 
                    { 
                        PropertyName = "Name", 
                        MessageText = Localize.Text(Msg.MSG_NAMED_DISCOUNT_NAME_SHOULD_NOT_BE_EMPTY)
                    });
            if (string.IsNullOrEmpty(data.Code.Trim()))
                messages.Add(new NotificationMessageDTO 
                    { 
                        PropertyName = "Code", 
                        MessageText = Localize.Text(Msg.MSG_NAMED_DISCOUNT_CODE_SHOULD_NOT_BE_EMPTY)
                    });
            // Names are compared without regard to case against the trimmed input. The discount
            // with the same id is skipped, so an edited discount does not clash with itself. For
            // example, an existing "Staff" blocks a new " staff " but not a re-save of Staff
            // itself.
            if (discounts.Any(n => n.Name.ToLower() == data.Name.Trim().ToLower() && n.Id != data.Id))
                messages.Add(new NotificationMessageDTO
                    {
                        PropertyName = "Name", 
                        MessageText = Localize.Text(Msg.MSG_NAMED_DISCOUNT_NAME_SHOULD_BE_UNIQUE, data.Name.Trim())
                    });
            if (string.IsNullOrEmpty(data.Style.Text.Trim()))
                messages.Add(new NotificationMessageDTO
                    {
                        PropertyName = "Style.Text",
                        MessageText = Localize.Text(Msg.MSG_DISCOUNT_STYLE_TEXT_SHOULD_NOT_BE_EMPTY)
                    });

            return new ValidateNamedDiscountResponse { Notification = new NotificationDTO { Messages = messages.ToArray() } };
        }
    }
}
