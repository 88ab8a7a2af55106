using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PaymentMethods
{
    /// <summary>
    /// Handles the commands of the use case Delete a Payment Method
    /// </summary>
    public class DeletePaymentMethodHandler : AutoCommitMessageHandler<DeletePaymentMethodRequest>
    {
        #region Members

        /// <summary>
        /// Repository for the Payment Method.
        /// </summary>
        private readonly IPaymentMethodRepository repository;   

        /// <summary>
        /// The IAuditEventDAO
        /// </summary>
        private readonly IAuditEventDAO auditory;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DeletePaymentMethodHandler"/> class.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="auditory">The auditory.</param>
        public DeletePaymentMethodHandler(IPaymentMethodRepository repository, IAuditEventDAO auditory)
        {
            // Both dependencies are supplied by the container. They are stored unchecked, so a
            // missing registration only shows up as a failure when the request is processed.
            this.repository = repository;
            this.auditory = auditory;
        }

        #endregion

        #region AutoCommitMessageHandler<DeletePaymentMethodRequest> Impl

        /// <summary>
        /// The base class opens the transaction and commits it, so this method does no transaction
        /// work of its own. The lookup, the delete and the audit entry are committed together or
        /// not at all.
        /// </summary>
        protected override AbstractMessage Process(DeletePaymentMethodRequest message)
        {
            //Find the Payment Method.
            var paymentMethod = this.repository.FindById(message.Id);
      
            //Call Dommodel to delete the payment method.
            repository.Delete(paymentMethod);

            //Audit this action.
            this.auditory.Register(Audit
                .Event(AuditEventType.CashPaymentMethodsDelete, message)
                .Text(Msg.MSG_PAYMENT_METHOD_DELETED, Audit.String(paymentMethod)));

            //Return Ok response.
            return new DeletePaymentMethodResponse();
        }

        #endregion        
    }
}
