/*
 * Returns an edit form for a new offer by mapping a default-constructed Offer. Nothing is saved.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Offers;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Offers
{
    public class CreateOfferHandler : AutoCommitMessageHandler<CreateOfferRequest>
    {
        private readonly IMapper<Offer, Bus.SystemManagement.DTOs.OfferForEditionDTO> mapper;

        public CreateOfferHandler(IMapper<Offer, Bus.SystemManagement.DTOs.OfferForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(CreateOfferRequest request)
        {
            // The new Offer only gives the mapper default values for the form.
            var data = this.mapper.Map(new Offer());
            return new CreateOfferResponse { Data = data };
        }
    }
}
