/*
 * Loads an existing price list by Id and returns it as the edition DTO that the client's form
 * fills in. Nothing is changed. The transaction only wraps the read and the mapping, and it is
 * committed before the response is returned.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PriceLists
{
    public class EditPriceListHandler : AbstractMessageHandler<EditPriceListRequest>
    {
        private readonly IPriceListRepository repository;
        private readonly IMapper<PriceList, PriceListForEditionDTO> mapper;

        public EditPriceListHandler(IPriceListRepository repository, IMapper<PriceList, PriceListForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        #region Overrides of AbstractMessageHandler<EditPriceList>

        public override AbstractMessage Handle(EditPriceListRequest message)
        {
            // Mapping happens inside the transaction and before Commit, so every read the mapper
            // performs runs under it.
            using(IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                //Se busca por Id la lista de precios a editar.
                PriceList priceList = repository.FindById(message.Id);

                //Se mapea la lista de precios en un DTO.
                var response = new EditPriceListResponse{Data = mapper.Map(priceList)};

                //Se hace un commit de la transaccion.
                tx.Commit();

                // The response object is created before Commit and returned after it, so the DTO
                // is complete by the time the transaction ends.
                return response;
            }
        }

        #endregion
    }
}
