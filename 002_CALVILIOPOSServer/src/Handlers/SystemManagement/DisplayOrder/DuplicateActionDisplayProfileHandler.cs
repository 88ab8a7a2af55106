/*
 * Prepares a copy of an existing action display profile for editing. It loads the profile, maps it
 * to the edition DTO, then clears the id and renames the copy before returning it. Nothing is
 * saved; the client gets only the DTO.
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
    public class DuplicateActionDisplayProfileHandler : AutoCommitMessageHandler<DuplicateActionDisplayProfileRequest>
    {
        readonly IMapper<ActionDisplayProfile, ActionDisplayProfileForEditionDTO> mapper;
        readonly IActionDisplayProfileRepository repository;

        public DuplicateActionDisplayProfileHandler(IMapper<ActionDisplayProfile, ActionDisplayProfileForEditionDTO> mapper, IActionDisplayProfileRepository repository)
        {
            this.mapper = mapper;
            this.repository = repository;
        }

        protected override AbstractMessage Process(DuplicateActionDisplayProfileRequest request)
        {
            var existing = repository.FindById(request.Id);
            // Only the mapped DTO is changed below, so the stored profile keeps its id and name.
            var copyDTO = mapper.Map(existing);

            // The id is reset to 0 so the returned copy no longer carries the source profile's id.
            copyDTO.Id = 0;
            // The new name is the localized MSG_COPY_OF text applied to the source name, which
            // sets the copy apart in lists.
            copyDTO.Name = Localize.Text(Res.Msg.MSG_COPY_OF, copyDTO.Name);

            var response = new DuplicateActionDisplayProfileResponse
            {
                Data = copyDTO
            };

            return response;
        }
    }
}
