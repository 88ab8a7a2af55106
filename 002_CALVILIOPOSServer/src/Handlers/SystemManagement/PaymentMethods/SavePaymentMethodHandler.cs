using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PaymentMethods
{
    /// <summary>
    /// Handler for Save Payment Methods Requests
    /// </summary>
    public class SavePaymentMethodHandler : AbstractMessageHandler<SavePaymentMethodRequest>
    {
        #region Attributes

        /// <summary>
        /// IRepository for the payment methods
        /// </summary>
        private readonly IPaymentMethodRepository repository;

        /// <summary>
        /// The DAO injection to audit events.
        /// </summary>
        private readonly IAuditEventDAO auditory;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SavePaymentMethodHandler"/> class.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="auditory">The auditorys.</param>
        public SavePaymentMethodHandler(IPaymentMethodRepository repository, IAuditEventDAO auditory)
        {
            // The repository is used both to load existing rows and to save. The audit DAO writes
            // inside the same transaction as the save.
            this.repository = repository;
            this.auditory = auditory;
        }

        #endregion

        #region Overrides of AbstractMessageHandler<SavePaymentMethodRequest>

        /// <summary>
        /// Handles the specified message.
        /// </summary>
        /// <param name="message">The message that has the data.</param>
        /// <returns>The response of the Save Payment Method.</returns>
        public override AbstractMessage Handle(SavePaymentMethodRequest message)
        {
            // The load, the save and the audit entry share one transaction. If the audit write
            // fails, the save is not committed either.
            using (IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                //Find the payment method information saved in the database.
                var paymentMethod = GetPaymentMethod(message.Data);
              
                //Call the domain model to save the payment method
                this.repository.Save(paymentMethod);

                //Audit this action.
                this.auditory.Register(Audit
                    .Event(AuditEventType.CashPaymentMethodsSave, message)
                    .Text(Msg.MSG_PAYMENT_METHOD_SAVED, Audit.String(paymentMethod))
                    .Details(Audit.Details(paymentMethod)));

                //Commit the transaction.
                tx.Commit();

                //Return the response

                return new SavePaymentMethodResponse();
            }

        }

        #endregion

        /// <summary>
        /// Gets the payment method.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>The Payment Method</returns>
        private Domain.Restaurant.PaymentMethod GetPaymentMethod(PaymentMethodDTO data)
        {
            //if not exists info of Payment Method is a new 
            var paymentMethod = (data.Id == 0) ? new Domain.Restaurant.PaymentMethod() : this.repository.FindById(data.Id);

            paymentMethod.AllowOverPaid = data.AllowOverPaid;
            paymentMethod.GiveChange = data.GiveChange;
            paymentMethod.IncludeInBalance = data.IncludeInBalance;
            // The name is trimmed before storing. The validator compares trimmed, lower-cased
            // names, so this keeps stored names matching what was validated. A null name throws
            // here.
            paymentMethod.Name = data.Name.Trim();
            paymentMethod.OpenCashDrawer = data.OpenCashDrawer;
            paymentMethod.AllowExtraInformation = data.AllowExtraInformation;
                 
            //Return the Payment Method with the configuration.
            return paymentMethod;
        }
    }
}
