using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PaymentMethods
{
    /// <summary>
    /// Manage Payment Method
    /// </summary>
    public class DuplicatePaymentMethodHandler : AbstractMessageHandler<DuplicatePaymentMethodRequest>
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
        /// Initializes a new instance of the <see cref="DuplicatePaymentMethodHandler"/> class.
        /// </summary>
        /// <param name="repository">The Payment Method repository.</param>
        /// <param name="mapper">The Mapper to map the payment method.</param>
        public DuplicatePaymentMethodHandler(IPaymentMethodRepository repository, IMapper<Domain.Restaurant.PaymentMethod, PaymentMethodDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Handles the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns>The abstract message.</returns>
        public override AbstractMessage Handle(DuplicatePaymentMethodRequest message)
        {
            // The transaction is opened only to give the repository and the mapper a unit of work.
            // The copy is never saved here.
            using (IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                //look for the payment method with this id
                var paymentMethod = this.repository.FindById(message.Id);
                
                //get the dto with the information of the payment method
                var paymentMethodDto = this.mapper.Map(paymentMethod);
                
                //reset the id of the dto to create a new payment method
                paymentMethodDto.Id = 0;
                
                //put "copy of" in the firsr of name of the payment method 
                paymentMethodDto.Name = Localize.Text(Msg.MSG_COPY_OF, paymentMethodDto.Name);

                //revert the transaction to not create a payment method in the database
                tx.Rollback();

                //Return the response with the data
                return new DuplicatePaymentMethodResponse() { Data = paymentMethodDto };
            }
        }

        #endregion
    }
}
