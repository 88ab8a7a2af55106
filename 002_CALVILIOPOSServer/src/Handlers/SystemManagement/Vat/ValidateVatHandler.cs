/*
 * Checks a submitted collection of VAT rates and returns each problem it finds as a notification
 * message instead of throwing. Handle walks the collection once and calls Validate on each entry,
 * passing the whole collection so names can be compared. It also tracks whether any entry is
 * enabled. AddMessage builds every message with a property path that ties it to one VAT by id. The
 * shared message list is the only output.
 */
#region using

using System.Collections.Generic;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.Stack.Persistence;

#endregion

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Vat
{
    public class ValidateVatHandler : AbstractMessageHandler<ValidateVatRequest>
    {
        public override Bus.Common.Messages.AbstractMessage Handle(ValidateVatRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var messages = new List<NotificationMessageDTO>();
                var isAnyVatEnabled = false;
                
                var vat = message.Data.Collection;
                foreach (var vatCollection in vat)
                {
                    Validate(vat, vatCollection, messages);
                    // Validate still runs after an enabled entry has been seen, so every enabled
                    // VAT is checked. The flag only records whether at least one was enabled.
                    isAnyVatEnabled = isAnyVatEnabled || vatCollection.Enabled;
                }

                if (!isAnyVatEnabled)
                {
                    // When no entry is enabled, every VAT gets an Enabled message. An empty
                    // collection leaves the flag false but adds nothing, so it passes with no
                    // messages.
                    foreach (var vatCollection in vat)
                    {
                        AddMessage(vatCollection, "Enabled", Localize.Text(Res.Msg.MSG_AT_LEAST_ONE_VAT_MUST_BE_ENABLED),
                                   messages);
                    }
                }

                tx.Commit();

                var response = new ValidateVatResponse {Notification = new NotificationDTO {Messages = messages.ToArray()}};
                return response;
            }
        }

        private static void AddMessage(VatDTO vat, string property, string message, ICollection<NotificationMessageDTO> messages)
        {
            // The path has the form Vat{id}.{property}, so VAT id 3 with "Name" gives Vat3.Name.
            messages.Add(new NotificationMessageDTO
                             {
                                 PropertyName = string.Format("Vat{0}.{1}", vat.Id, property),
                                 MessageText = message
                             });
        }

        private static void Validate(IEnumerable<VatDTO> vatCollectionDTO, VatDTO vatDTO, ICollection<NotificationMessageDTO> messages)
        {
            // A disabled entry skips all later checks: name, uniqueness and both percentages.
            if (!vatDTO.Enabled) return;

            if (string.IsNullOrEmpty(vatDTO.Name.Trim()))
            {
                AddMessage(vatDTO, "Name", Localize.Text(Res.Msg.MSG_VAT_NAME_MUST_NOT_BE_EMPTY), messages);
            }   
  
            foreach (var vatDTO1 in vatCollectionDTO)
            {
                // Names are compared trimmed and lower-cased, so " IVA " clashes with "iva". One
                // message is added for each clashing entry, so if three enabled VATs share a name,
                // each of them gets two messages.
                if (vatDTO1.Enabled && vatDTO1.Id != vatDTO.Id && vatDTO1.Name.Trim().ToLower() == vatDTO.Name.Trim().ToLower())
                {
                    AddMessage(vatDTO,"Name", Localize.Text(Res.Msg.MSG_VAT_NAME_MUST_BE_UNIQUE), messages);
                }
            }

            // Zero is accepted; only values below zero are reported.
            if (vatDTO.VatPercentage < 0)
            {
                AddMessage(vatDTO,"VatPercentage", Localize.Text(Res.Msg.MSG_VAT_PERCENTAGE_CANNOT_BE_NEGATIVE), messages);
            }     
            
            if (vatDTO.SurchargePercentage < 0)
            {
                AddMessage(vatDTO,"SurchargePercentage", Localize.Text(Res.Msg.MSG_VAT_PERCENTAGE_CANNOT_BE_NEGATIVE), messages);
            } 
        }
        

    }
}
