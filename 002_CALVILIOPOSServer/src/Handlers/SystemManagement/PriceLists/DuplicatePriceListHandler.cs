using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PriceLists
{
    /// <summary>
    /// Returns an editable copy of a price list without storing it; the copy only becomes a new
    /// list when the client saves it.
    /// </summary>
    public class DuplicatePriceListHandler : AbstractMessageHandler<DuplicatePriceListRequest>
    {
        private readonly IPriceListRepository repository;
        private readonly IMapper<PriceList, PriceListForEditionDTO> mapper;

        public DuplicatePriceListHandler(IPriceListRepository repository, IMapper<PriceList, PriceListForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        #region Overrides of AbstractMessageHandler<DuplicatePriceListRequest>

        public override AbstractMessage Handle(DuplicatePriceListRequest message)
        {
            // The transaction is rolled back on purpose, so nothing done while loading or mapping
            // is persisted.
            using(IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                //Se busca por Id la lista de precios a ser duplicada.
                PriceList priceList = repository.FindById(message.Id);

                //Se mapea la lista de precios en un DTO.
                PriceListForEditionDTO priceListDTO = mapper.Map(priceList);

                //Se le setea un Id de '0' al DTO para que al realizar el guardado
                //en el PriceListRepository. lo considere como una nueva Entidad con
                //un nuevo Id.
                priceListDTO.Id = 0;
                
                //Se le concatena la expresion 'Copy of' al inicio del nombre de la priceList
                //y ademas se realiza la localizacion del texto para que se muestre en el idioma del cliente.
                priceListDTO.Name = Localize.Text(Res.Msg.MSG_COPY_OF, priceListDTO.Name);

                //Se hace un rollback de la transaccion.
                tx.Rollback(); 
                
                return new DuplicatePriceListResponse{Data = priceListDTO};
            }
        }

        #endregion
    }
}
