/*
 * Lists every stored price list in the summary form used for list views. Process loads all
 * entities from the repository, maps each one through the list-item mapper and returns them as an
 * array. When there are no price lists, the array is empty rather than null.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PriceLists
{
	public class GetAllPriceListHandler:AutoCommitMessageHandler<GetAllPriceListRequest>
    {
        private readonly IPriceListRepository repository;
        private readonly IMapper<PriceList, PriceListInListDTO> mapper;

        public GetAllPriceListHandler(IPriceListRepository repository, IMapper<PriceList, PriceListInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        #region Overrides of AbstractMessageHandler<GetAllPriceList>

        protected override AbstractMessage Process(GetAllPriceListRequest request)
        {
            // ToArray forces the deferred Select to run inside Process, not later when the
            // response is read.
            return new GetAllPriceListResponse { All = repository.FindAll().Select(prices => mapper.Map(prices)).ToArray() };
        }

        #endregion
    }
}
