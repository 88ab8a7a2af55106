using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.Stack.Persistence;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PaymentMethods
{
    /// <summary>
    /// Handler for Validate Payment Method Request
    /// </summary>
    public class ValidatePaymentMethodHandler : AbstractMessageHandler<ValidatePaymentMethodRequest>
    {
        #region Attributes

        /// <summary>
        /// The repository
        /// </summary>
        private readonly IPaymentMethodRepository repository;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidatePaymentMethodHandler"/> class.
        /// </summary>
        /// <param name="repository">The repository.</param>
        public ValidatePaymentMethodHandler(IPaymentMethodRepository repository)
        {
            // This handler only reads; it never saves or changes a payment method.
            this.repository = repository;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Returns a notification list. An empty list means the name passed. At most one message is
        /// added, for the Name property.
        /// </summary>
        public override AbstractMessage Handle(ValidatePaymentMethodRequest message)
        {
            using (IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                //Request list with all the Payment Methods.
                var paymentMethods = this.repository.FindAll();

                //Create a message to notify the validator 
                var notifications = new List<NotificationMessageDTO>();

                //Payment Method name cannot be empty
                if (string.IsNullOrEmpty(message.Data.Name.Trim()))
                {
                    // A name of only spaces counts as empty, because it is trimmed first. A null
                    // name throws instead of producing this message.
                    notifications.Add(new NotificationMessageDTO
                    {
                        PropertyName = "Name",
                        MessageText = Localize.Text(Msg.MSG_PAYMENT_METHOD_NAME_SHOULD_NOT_BE_EMPTY)
                    });
                }
                else
                {
                    //Payment Method name cannot be repeated
                    if (paymentMethods.Any(p => (p.Name.ToLower() == message.Data.Name.Trim().ToLower() && !(p.Id == message.Data.Id))))
                    {
                        // The check ignores case and skips the row with the same id, so re-saving
                        // a method under its own name passes. A new method has id 0 and is
                        // compared against every row.
                        notifications.Add(new NotificationMessageDTO
                        {
                            PropertyName = "Name",
                            MessageText = Localize.Text(Msg.MSG_PAYMENT_METHOD_NAME_SHOULD_BE_UNIQUE)
                        });
                    }
                }

                // The response is always returned, even with no messages. Callers check whether
                // the notification list is empty.
                var response = new ValidatePaymentMethodResponse();

                //Set the error in the message and put it in the response
                response.Notification = new NotificationDTO()
                {
                    Messages = notifications.ToArray()
                };

                //Return the response with the response
                tx.Commit();
                return response;

            }
        }

        #endregion
    }
}
