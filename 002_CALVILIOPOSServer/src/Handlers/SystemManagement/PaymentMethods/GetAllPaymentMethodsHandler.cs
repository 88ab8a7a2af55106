using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PaymentMethods
{
    /// <summary>
    /// Handles the command to get all the payment Methods in the model
    /// </summary>
    public class GetAllPaymentMethodsHandler : AbstractMessageHandler<GetAllPaymentMethodsRequest>
    {
        #region Attributes

        /// <summary>
        /// The Payment Method repository
        /// </summary>
        private readonly IPaymentMethodRepository repository;

        /// <summary>
        /// The Mapper to map getAll.
        /// </summary>
        private readonly IMapper<Domain.Restaurant.PaymentMethod, PaymentMethodDTO> mapper;

        #endregion

        #region Contructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GetAllPaymentMethodsHandler"/> class.
        /// </summary>
        /// <param name="repository">The Payment Method repository.</param>
        /// <param name="mapper">The Mapper to map GetAll.</param>
        public GetAllPaymentMethodsHandler(IPaymentMethodRepository repository, IMapper<Domain.Restaurant.PaymentMethod, PaymentMethodDTO> mapper)
        {
            // The same payment method mapper is used for the edit and copy handlers, so the list
            // items have the same shape as a single payment method.
            this.repository = repository;
            this.mapper = mapper;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Handles the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns>A list with all the payment methods saved</returns>
        public override AbstractMessage Handle(GetAllPaymentMethodsRequest message)
        {
            // The transaction covers the lazy Select. It has to stay open until the query is
            // materialised.
            using (IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                //Call the repository to get all the payment methods.
                var data = this.repository.FindAll().Select(method => this.mapper.Map(method));
                
                //Assign all the information in the response
                var messageResponse = new GetAllPaymentMethodsResponse()
                {
                    All = data.ToArray()
                };

                //Commit the transaction.
                tx.Commit();

                //Return the response with the data.
                return messageResponse;
            }
        }

        #endregion
    }
}
