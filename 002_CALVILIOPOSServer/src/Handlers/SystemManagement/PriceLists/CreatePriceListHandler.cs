/*
 * Produces a blank price list for the client's edit form. Handle builds an in-memory PriceList
 * with an empty name and the BarTicket ticket type, maps it to the edition DTO and commits the
 * transaction. Nothing in this handler passes the new object to a repository.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PriceLists
{
    public class CreatePriceListHandler:AbstractMessageHandler<CreatePriceListRequest>
    {
        private readonly IMapper<PriceList, PriceListForEditionDTO> mapper;

        public CreatePriceListHandler(IMapper<PriceList, PriceListForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        #region Overrides of AbstractMessageHandler<CreatePriceListRequest>

        public override AbstractMessage Handle(CreatePriceListRequest message)
        {
            // The construction and mapping run inside the unit-of-work transaction. It is
            // committed before the response is built and disposed when the using block ends.
            using(IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                //Se crea la instancia de la ListaDePrecios.
                PriceList priceList = new PriceList(string.Empty, TicketType.BarTicket);

                //La lista de precios es mapeada a la dto para editar.
                PriceListForEditionDTO priceListDto = mapper.Map(priceList);

                //La transaccion es finalizada.
                tx.Commit();

                // Data carries only the defaults chosen above: an empty name and BarTicket.
                // Storing the list is left to a later save request.
                return new CreatePriceListResponse
                {
                    Data = priceListDto
                };
            }
        }

        #endregion
    }
}
