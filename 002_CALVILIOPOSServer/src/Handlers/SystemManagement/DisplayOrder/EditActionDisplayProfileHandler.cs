/*
 * Loads one action display profile by id and returns it mapped into the edition DTO, ready for the
 * client's edit form.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Display;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.DisplayOrder
{
    public class EditActionDisplayProfileHandler : AutoCommitMessageHandler<EditActionDisplayProfileRequest>
    {
        readonly IActionDisplayProfileRepository repository;
        readonly IMapper<ActionDisplayProfile, ActionDisplayProfileForEditionDTO> mapper;

        public EditActionDisplayProfileHandler(IActionDisplayProfileRepository repository, IMapper<ActionDisplayProfile, ActionDisplayProfileForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(EditActionDisplayProfileRequest request)
        {
            // Nothing is changed or saved here. This only reads the profile for editing; a profile
            // that is not found is left to FindById's own behaviour.
            var profile = repository.FindById(request.Id);
            var response = new EditActionDisplayProfileResponse
            {
                Data = this.mapper.Map(profile)
            };

            return response;
        }
    }
}
