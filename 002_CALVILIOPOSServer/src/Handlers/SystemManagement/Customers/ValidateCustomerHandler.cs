/*
 * Checks a customer's edition DTO against business rules and against every stored customer,
 * without saving. Every rule is checked, and each failure adds a message tied to a property name.
 * The response holds all messages at once, and an empty array means the data passed. The same
 * property can receive more than one message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Infrastructure.Extensions;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Customers
{
    public class ValidateCustomerHandler : AutoCommitMessageHandler<ValidateCustomerRequest>
    {
        private readonly ICustomerRepository repository;

        public ValidateCustomerHandler(ICustomerRepository repository)
        {
            this.repository = repository;
        }

        protected override AbstractMessage Process(ValidateCustomerRequest request)
        {
            var messageList = new List<NotificationMessageDTO>();
            // All customers are loaded once and reused by every uniqueness check below.
            var customers = repository.FindAll();
            CustomerForEditionDTO dto = request.Data;

            // A blank Cif is allowed and skips the check. The comparison is case-insensitive on
            // the trimmed input. Excluding dto.Id keeps a customer being edited from clashing with
            // its own record, while a new customer has Id 0.
            if (!string.IsNullOrEmpty(request.Data.Cif.Trim()) 
                && customers.Any(customer => customer.Cif.ToLower() == dto.Cif.Trim().ToLower() && dto.Id != customer.Id))
            {
                messageList.Add(new NotificationMessageDTO
                    {
                        PropertyName = "Cif",
                        MessageText = Localize.Text(Res.Msg.MSG_CUSTOMER_CIF_MUST_BE_UNIQUE, dto.Cif)
                    });
            }

            // An empty fiscal name reports only the emptiness message; uniqueness is checked only
            // when a name is present.
            if (string.IsNullOrEmpty(request.Data.FiscalName.Trim()))
            {
                messageList.Add(new NotificationMessageDTO
                    {
                        PropertyName = "FiscalName", 
                        MessageText = Localize.Text(Res.Msg.MSG_FISCAL_NAME_CANNOT_BE_EMPTY)
                    });
            }
            else if (customers.Any(customer => customer.FiscalName.ToLower() == dto.FiscalName.Trim().ToLower() && dto.Id != customer.Id))
            {
                messageList.Add(new NotificationMessageDTO
                    {
                       PropertyName = "FiscalName",
                       MessageText = Localize.Text(Res.Msg.MSG_CUSTOMER_FISCAL_NAME_MUST_BE_UNIQUE, dto.FiscalName)
                    });
            }

            // Stored customers without a card number are skipped, so a blank input card never
            // matches. The message names the fiscal name of the customer who already holds the
            // card.
            var customerWithCardNumber = customers.FirstOrDefault(customer => !String.IsNullOrEmpty(customer.CardNumber) && customer.CardNumber.ToLower() == dto.CardNumber.Trim().ToLower() && dto.Id != customer.Id);
            if (customerWithCardNumber != null)
            {
                messageList.Add(new NotificationMessageDTO
                {
                    PropertyName = "CardNumber",
                    MessageText = Localize.Text(Res.Msg.MSG_CUSTOMER_CARD_NUMBER_MUST_BE_UNIQUE, dto.CardNumber, customerWithCardNumber.FiscalName)
                });
            }

            // The range is 0 to 100 inclusive, and each bound has its own check.
            if (request.Data.DiscountPercentage < 0)
            {
                messageList.Add(new NotificationMessageDTO
                {
                    PropertyName = "DiscountPercentage",
                    MessageText = Localize.Text(Res.Msg.MSG_DISCOUNT_CANNOT_BE_NEGATIVE)
                });
            }

            if (request.Data.DiscountPercentage > 100)
            {
                messageList.Add(new NotificationMessageDTO
                {
                    PropertyName = "DiscountPercentage",
                    MessageText = Localize.Text(Res.Msg.MSG_DISCOUNT_PERCENTAGE_MUST_BE_IN_RANGE)
                });
            }

            // Up to two decimals are allowed: 12.34 passes, 12.345 fails. A value such as -1.234
            // yields two discount messages.
            if (request.Data.DiscountPercentage.DecimalPlaces() > 2)
            {
                messageList.Add(new NotificationMessageDTO
                {
                    PropertyName = "DiscountPercentage",
                    MessageText = Localize.Text(Res.Msg.MSG_MORE_THAN_TWO_DECIMAL_PLACES_ARE_NOT_ALLOWED)
                });
            }

            // An email is required only when the customer is set to receive mailings.
            if (request.Data.SendMailing && string.IsNullOrEmpty(request.Data.Email.Trim()))
            {
                messageList.Add(new NotificationMessageDTO
                    {
                        PropertyName = "Email",
                        MessageText = Localize.Text (
                            Res.Msg.MSG_EMAIL_CAN_NOT_BE_EMPTY_IF_CUSTOMER_WILL_RECEIVE_EMAILINGS)
                    });
            }

            return new ValidateCustomerResponse
                {
                    Notification = new NotificationDTO { Messages = messageList.ToArray() }
                };
        }
    }
}
