/*
 * Checks an offer DTO before saving and returns field-level notification messages rather than
 * throwing. Name must be non-empty and unique among stored offers, Code must be non-empty, and
 * From must not be after To. An empty message array means the data passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Offers
{
    public class ValidateOfferHandler : AutoCommitMessageHandler<ValidateOfferRequest>
    {
        private readonly IOfferRepository repository;

        public ValidateOfferHandler(IOfferRepository repository)
        {
            this.repository = repository;
        }

        protected override AbstractMessage Process(ValidateOfferRequest request)
        {
            var messages = new List<NotificationMessageDTO>();

            if (String.IsNullOrEmpty(request.Data.Name))
            {
                messages.Add(new NotificationMessageDTO { PropertyName = "Name", MessageText = Localize.Text(Res.Msg.MSG_NAME_CANNOT_BE_EMPTY) });
            }
            else if (NameIsDuplicated(request))
            {
                messages.Add(new NotificationMessageDTO { PropertyName = "Name", MessageText = Localize.Text(Res.Msg.MSG_NAME_MUST_BE_UNIQUE) });
            }

            if (String.IsNullOrEmpty(request.Data.Code))
            {
                messages.Add(new NotificationMessageDTO { PropertyName = "Code", MessageText = Localize.Text(Res.Msg.MSG_CODE_CANNOT_BE_EMPTY) });
            }

            // Equal dates pass; only a start strictly after the end is flagged, and the message is
            // attached to the To field.
            if (request.Data.From > request.Data.To)
            {
                messages.Add(new NotificationMessageDTO { PropertyName = "To", MessageText = Localize.Text(Res.Msg.MSG_INVALID_DATE_RANGE) });
            }

            return new ValidateOfferResponse
            {
                Notification = new NotificationDTO
                {
                    Messages = messages.ToArray()
                }
            };
        }

        private bool NameIsDuplicated(ValidateOfferRequest request)
        {
            var others = repository.FindAll();
            // The offer's own id is excluded so an edit can keep its name. The comparison trims
            // and ignores case, so "Promo " and "promo" count as duplicates. Every offer is loaded
            // to make this check.
            return others.Any(x => x.Id != request.Data.Id && String.Equals(x.Name.Trim(), request.Data.Name.Trim(), StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
