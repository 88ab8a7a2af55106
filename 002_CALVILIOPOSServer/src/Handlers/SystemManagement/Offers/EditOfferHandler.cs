/*
 * Reads one offer by the request id and returns it mapped to the edition DTO that an edit form
 * fills in. It changes nothing, and it inherits its processing wrapper from
 * AutoCommitMessageHandler.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Offers
{
    public class EditOfferHandler : AutoCommitMessageHandler<EditOfferRequest>
    {
        private readonly IOfferRepository repository;
        private readonly IMapper<Offer, OfferForEditionDTO> mapper;

        public EditOfferHandler(IOfferRepository repository, IMapper<Offer, OfferForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(EditOfferRequest request)
        {
            // There is no check for an unknown id here, so whatever FindById returns goes straight
            // to the mapper.
            var offer = repository.FindById(request.Id);
            return new EditOfferResponse { Data = mapper.Map(offer) };
        }
    }
}
