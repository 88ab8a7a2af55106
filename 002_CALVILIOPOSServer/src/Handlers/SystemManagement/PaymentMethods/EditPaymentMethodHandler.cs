using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PaymentMethods
{
    /// <summary>
    /// Edit a Payment Method
    /// </summary>
    public class EditPaymentMethodHandler : AbstractMessageHandler<EditPaymentMethodRequest>
    {
        #region Attributes

        /// <summary>
        /// The Payment Method repository
        /// </summary>
        private readonly IPaymentMethodRepository repository;

        /// <summary>
        /// The Mapper to map the payment method.
        /// </summary>
        private readonly IMapper<Domain.Restaurant.PaymentMethod, PaymentMethodDTO> mapper;

        #endregion

        #region Contructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EditPaymentMethodHandler"/> class.
        /// </summary>
        /// <param name="repository">The Payment Method repository.</param>
        /// <param name="mapper">The Mapper to map the payment method.</param>
        public EditPaymentMethodHandler(IPaymentMethodRepository repository, IMapper<Domain.Restaurant.PaymentMethod, PaymentMethodDTO> mapper)
        {
            // These are stored as given. This handler opens no transaction, so it relies on
            // whatever unit of work the caller already has.
            this.repository = repository;
            this.mapper = mapper;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Handles the Edit PaymentMethod.
        /// </summary>
        /// <param name="message">The PaymentMethod id.</param>
        /// <returns> Returns a message with all data about the PaymentMethod to edit </returns>
        public override AbstractMessage Handle(EditPaymentMethodRequest message)
        {
            //call the repository to load the payment method
            var paymentMethod = this.repository.FindById(message.Id);

            //Prepare the response message
            var response = new EditPaymentMethodResponse();

            //Map the information and put the data in the response message.
            response.Data = this.mapper.Map(paymentMethod);

            //Return the response
            return response;
        }

        #endregion
    }
}
