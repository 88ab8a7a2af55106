/*
 * Builds an edit form filled from an existing offer so it can be saved as a new one. Nothing is
 * written.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Offers
{
    public class DuplicateOfferHandler : AutoCommitMessageHandler<DuplicateOfferRequest>
    {
        private readonly IOfferRepository repository;
        private readonly IMapper<Offer, Bus.SystemManagement.DTOs.OfferForEditionDTO> mapper;

        public DuplicateOfferHandler(IOfferRepository repository, IMapper<Offer, Bus.SystemManagement.DTOs.OfferForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(DuplicateOfferRequest request)
        {
            var offer = this.repository.FindById(request.Id);

            var data = this.mapper.Map(offer);
            // Id is set back to 0, so the form no longer carries the source offer's id.
            data.Id = 0;
            // The name is taken from the entity, not the DTO, and wrapped in the localized copy-of
            // message. The other mapped fields are kept as they are.
            data.Name = Localize.Text(Msg.MSG_COPY_OF, offer.Name);

            return new DuplicateOfferResponse { Data = data };
        }
    }
}
