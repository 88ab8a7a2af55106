/*
 * Validates a point-of-sale configuration sent by a client without saving anything or opening a
 * transaction. Each failed rule adds a NotificationMessageDTO naming the offending property and a
 * localized message, and all of them are returned together in one ValidatePosResponse. Because the
 * checks do not stop at the first failure, one request can collect many errors. Rules that involve
 * other POS records, such as a unique name and at least one POS allowing cash, compare against the
 * full repository list and leave out the record with the same Id, so an edited POS is never
 * compared with itself. The copy-count rules for the four document types share
 * ValidateNumberOfCopies.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.Common.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PointOfSales
{
    public class ValidatePosHandler : AbstractMessageHandler<ValidatePosRequest>
    {
        private readonly IPosRepository posRepository;

        public ValidatePosHandler(IPosRepository posRepository)
        {
            this.posRepository = posRepository;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(ValidatePosRequest message)
        {
            var dto = message.Data;

            var messages = new List<NotificationMessageDTO>();
            // All POS records are loaded once and reused by the name-uniqueness check and the
            // cash-transaction check.
            var all = posRepository.FindAll();

            // The name is trimmed first, so a name of only spaces counts as empty; Trim is called
            // directly on Name, so Name must not be null.
            if (string.IsNullOrEmpty(dto.Name.Trim()))
            {
                messages.Add(new NotificationMessageDTO
                                 {
                                     PropertyName = "Name",
                                     MessageText = Localize.Text(Res.Msg.MSG_POS_NAME_SHOULD_NOT_BE_EMPTY)
                                 });
            }
            else if (all.Any(p => p.Name.ToLower() == dto.Name.Trim().ToLower() && dto.Id != p.Id))
            {
                // The comparison ignores case: the input is trimmed and lowercased, and the stored
                // name is lowercased but not trimmed. For example, an input of " Bar 1 " clashes
                // with a stored "bar 1" unless both carry the same Id. This check is only reached
                // when the name is not empty.
                messages.Add(new NotificationMessageDTO
                                 {
                                     PropertyName = "Name",
                                     MessageText = Localize.Text(Res.Msg.MSG_POS_NAME_SHOULD_BE_UNIQUE)
                                 });
            }

            // Each document type has its own print mode and copy count; the prefix builds property
            // names such as TicketNumberOfCopies.
            ValidateNumberOfCopies(messages, "Ticket", dto.TicketDefaultWhenPrint, dto.TicketNumberOfCopies);
            ValidateNumberOfCopies(messages, "BasicInvoice", dto.BasicInvoiceDefaultWhenPrint, dto.BasicInvoiceNumberOfCopies);
            ValidateNumberOfCopies(messages, "StandardInvoice", dto.StandardInvoiceDefaultWhenPrint, dto.StandardInvoiceNumberOfCopies);
            ValidateNumberOfCopies(messages, "DeliveryNote", dto.DeliveryNoteDefaultWhenPrint, dto.DeliveryNoteNumberOfCopies);


            // A cash drawer printer name is required only when this POS allows cash transactions.
            if (string.IsNullOrEmpty(dto.CashdrawerPrinterName.Trim()) && dto.AllowCashTransactions)
            {
                messages.Add(new NotificationMessageDTO
                                 {
                                     PropertyName = "CashdrawerPrinterName",
                                     MessageText = Localize.Text(Res.Msg.MSG_CASH_DRAWER_PRINTER_NAME_SHOULD_NOT_BE_EMPTY)
                                 });
            }

            // Each of the four document types needs a printer name and a template. A template
            // counts as missing when the reference is null or its Id is 0.
            if (string.IsNullOrEmpty(dto.TicketPrinterName.Trim()))
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "TicketPrinterName",
                    MessageText = Localize.Text(Res.Msg.MSG_PRINTER_NAME_SHOULD_NOT_BE_EMPTY)
                });
            }

            if (dto.TicketTemplate == null || dto.TicketTemplate.Id == 0)
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "TicketTemplate",
                    MessageText = Localize.Text(Res.Msg.MSG_POS_TICKET_TEMPLATE_SHOULD_NOT_BE_EMPTY)
                });
            }

            if (string.IsNullOrEmpty(dto.BasicInvoicePrinterName.Trim()))
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "BasicInvoicePrinterName",
                    MessageText = Localize.Text(Res.Msg.MSG_PRINTER_NAME_SHOULD_NOT_BE_EMPTY)
                });
            }

            if (dto.BasicInvoiceTemplate == null || dto.BasicInvoiceTemplate.Id == 0)
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "BasicInvoiceTemplate",
                    MessageText = Localize.Text(Res.Msg.MSG_POS_BASIC_INVOICE_TEMPLATE_SHOULD_NOT_BE_EMPTY)
                });
            }

            if (string.IsNullOrEmpty(dto.StandardInvoicePrinterName.Trim()))
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "StandardInvoicePrinterName",
                    MessageText = Localize.Text(Res.Msg.MSG_PRINTER_NAME_SHOULD_NOT_BE_EMPTY)
                });
            }

            if (dto.StandardInvoiceTemplate == null || dto.StandardInvoiceTemplate.Id == 0)
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "StandardInvoiceTemplate",
                    MessageText = Localize.Text(Res.Msg.MSG_POS_INVOICE_TEMPLATE_SHOULD_NOT_BE_EMPTY)
                });
            }

            if (string.IsNullOrEmpty(dto.DeliveryNotePrinterName.Trim()))
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "DeliveryNotePrinterName",
                    MessageText = Localize.Text(Res.Msg.MSG_PRINTER_NAME_SHOULD_NOT_BE_EMPTY)
                });
            }

            if (dto.DeliveryNoteTemplate == null || dto.DeliveryNoteTemplate.Id == 0)
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "DeliveryNoteTemplate",
                    MessageText = Localize.Text(Res.Msg.MSG_POS_DELIVERYNOTE_TEMPLATE_SHOULD_NOT_BE_EMPTY)
                });
            }

            // The default price list, warehouse, POS group and action display profile use the same
            // test: a null reference or an Id of 0 is missing.
            if (dto.DefaultPriceList == null || dto.DefaultPriceList.Id == 0)
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "DefaultPriceList",
                    MessageText = Localize.Text(Res.Msg.MSG_POS_DEFAULT_PRICE_LIST_SHOULD_NOT_BE_EMPTY)
                });
            }

            // Turning cash off on this POS is accepted only if some other POS still allows cash.
            // Example: with stored POS 1 allowing cash and POS 2 not allowing it, editing POS 1 to
            // turn cash off counts 0 and adds the error; editing POS 2 counts POS 1 and passes.
            if (!dto.AllowCashTransactions)
            {
                var posCount = all.Where(x => x.Id != dto.Id).Count(x => x.AllowCashTransactions);
                if (posCount == 0)
                {
                    messages.Add(new NotificationMessageDTO
                                     {
                                         PropertyName = "AllowCashTransactions",
                                         MessageText = Localize.Text(Res.Msg.MSG_AT_LEAST_ONE_POST_MUST_ALLOW_CASH_TRANSACTIONS)
                                     });
                }
            }


            if (dto.Warehouse == null || dto.Warehouse.Id == 0)
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "Warehouse",
                    MessageText = Localize.Text(Res.Msg.MSG_WAREHOUSE_MUST_BE_SELECTED)
                });
            }

            // A port clash is reported only when both the scale and the customer display are
            // enabled and name the same port. Both properties then get a message, so each field is
            // flagged. The two messages format with the display's port name, which equals the
            // scale's in this branch, and take the other device's name as text.
            if (dto.ScaleConfiguration.ScaleEnabled && dto.CustomerDisplayConfiguration.DisplayEnabled
                && dto.CustomerDisplayConfiguration.PortConfig.PortName == dto.ScaleConfiguration.PortConfig.PortName)
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "CustomerDisplayConfiguration.PortConfig",
                    MessageText = Localize.Text(Res.Msg.MSG_PORT_ALREADY_ASSIGNED_TO_DISPLAY, dto.CustomerDisplayConfiguration.PortConfig.PortName, "la báscula")
                });
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "ScaleConfiguration.PortConfig",
                    MessageText = Localize.Text(Res.Msg.MSG_PORT_ALREADY_ASSIGNED_TO_SCALE, dto.CustomerDisplayConfiguration.PortConfig.PortName, "el visor")
                });
            }

            if (dto.Group == null || dto.Group.Id == 0)
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "Group",
                    MessageText = Localize.Text(Res.Msg.MSG_POS_MUST_HAVE_A_POS_GROUP)
                });
            }

            if (dto.ActionDisplayProfile == null || dto.ActionDisplayProfile.Id == 0)
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "ActionDisplayProfile",
                    MessageText = Localize.Text(Res.Msg.MSG_POS_MUST_HAVE_AN_ACTION_DISPLAY_PROFILE)
                });
            }

            // A response is returned in every case; an empty Messages array means no rule failed.
            return new ValidatePosResponse
                       {
                           Notification = new NotificationDTO
                                              {
                                                  Messages = messages.ToArray()
                                              }
                       };

        }

        /// <summary>
        /// Skips the check entirely when the print mode string converts to WhenPrint.Never.
        /// Otherwise a count below 1 adds an error under prefix + "NumberOfCopies", so 1 copy is
        /// the smallest count that passes. For example, Ticket with any mode other than Never and 0
        /// copies flags TicketNumberOfCopies.
        /// </summary>
        private void ValidateNumberOfCopies(List<NotificationMessageDTO> messages, string propertyPrefix, string whenPrint, int numberOfCopies)
        {
            if (whenPrint.ToEnum<WhenPrint>() == WhenPrint.Never)
                return;

            if (numberOfCopies < 1)
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = propertyPrefix + "NumberOfCopies",
                    MessageText = Localize.Text(Res.Msg.MSG_POS_NUMBER_OF_COPIES_MUST_BE_GREATER_THAN_ONE)
                });
            }
        }
    }
}
