/*
 * Gives the client a blank action display profile to fill in, mapped into the edition DTO. Nothing
 * is read from or written to the repository.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Display;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.DisplayOrder
{
    public class CreateActionDisplayProfileHandler : AutoCommitMessageHandler<CreateActionDisplayProfileRequest>
    {
        readonly IMapper<ActionDisplayProfile, ActionDisplayProfileForEditionDTO> mapper;

        public CreateActionDisplayProfileHandler(IMapper<ActionDisplayProfile, ActionDisplayProfileForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(CreateActionDisplayProfileRequest request)
        {
            // A new PCActionDisplayProfile is used as the template, so the form opens with
            // whatever defaults that type's constructor sets. The profile is never stored by this
            // handler.
            var response = new CreateActionDisplayProfileResponse
            {
                Data = this.mapper.Map(new PCActionDisplayProfile())
            };

            return response;
        }
    }
}
