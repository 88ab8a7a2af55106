/*
 * Lists every stored offer as a list-row DTO. The handler reads from the repository, maps each
 * entity, and returns the rows in a GetAllOffersResponse.
 */
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Offers
{
    public class GetAllOffersHandler : AutoCommitMessageHandler<GetAllOffersRequest>
    {
        private readonly IOfferRepository repository;
        private readonly IMapper<Offer, OfferInListDTO> mapper;

        public GetAllOffersHandler(IOfferRepository repository, IMapper<Offer, OfferInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(GetAllOffersRequest request)
        {
            // ToArray runs the query and the mapping right away, inside Process, so the response
            // carries a complete array and not a deferred sequence still bound to the repository.
            var offers = repository.FindAll()
                                   .Select(x => mapper.Map(x))
                                   .ToArray();

            return new GetAllOffersResponse { All = offers };
        }
    }
}
