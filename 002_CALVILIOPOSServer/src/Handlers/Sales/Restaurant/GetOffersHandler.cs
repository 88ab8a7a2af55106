/*
 * Returns the offers that apply today in activation mode, each mapped to a list DTO. The date
 * comes from SystemTime.Today rather than from the request, and no field of the request is used to
 * filter.
 */
using System.Linq;
using CALVILIO.Common.System;
using CALVILIO.Stack.Repositories;
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Bus.Sales.Restaurant.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Offers;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetOffersHandler : AutoCommitMessageHandler<GetOffersRequest>
    {
        private readonly IOfferRepository offerRepository;
        private readonly IMapper<Offer, OfferInListDTO> mapper;

        public GetOffersHandler(IOfferRepository offerRepository, IMapper<Offer, OfferInListDTO> mapper)
        {
            this.offerRepository = offerRepository;
            this.mapper = mapper;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(GetOffersRequest request)
        {
            var offers = offerRepository.FindApplicableOn(SystemTime.Today(), OfferApplicationMode.Activation);
            // Each offer is mapped one at a time, and the result is turned into an array before
            // the response is built.
            return new GetOffersResponse {Offers = offers.Select(x => mapper.Map(x)).ToArray()};
        }
    }
}
