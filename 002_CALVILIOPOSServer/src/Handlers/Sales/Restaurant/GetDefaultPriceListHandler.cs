/*
 * Returns the default price list of a POS. The POS is loaded by the request's PosId, and its
 * DefaultPriceList is mapped to a PriceListDTO.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    using Bus.Sales.Restaurant.DTOs;

    public class GetDefaultPriceListHandler : AutoCommitMessageHandler<GetDefaultPriceListRequest>
    {
        private readonly IPosRepository posRepository;
        private readonly IMapper<PriceList, PriceListDTO> priceListMapper;

        public GetDefaultPriceListHandler(IPosRepository posRepository, IMapper<PriceList, PriceListDTO> priceListMapper)
        {
            this.posRepository = posRepository;
            this.priceListMapper = priceListMapper;
        }

        protected override AbstractMessage Process(GetDefaultPriceListRequest request)
        {
            // This reads DefaultPriceList, which is a different property from the PriceList that
            // CloseAppointmentHandler falls back to.
            var pos = this.posRepository.FindById(request.PosId);

            return new GetDefaultPriceListResponse()
                        {
                            PriceList = this.priceListMapper.Map(pos.DefaultPriceList)
                        };
        }
    }
}
