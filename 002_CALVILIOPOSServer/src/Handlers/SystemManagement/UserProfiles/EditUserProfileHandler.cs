/*
 * Loads one user profile by the request id and returns it mapped to the edition DTO. It runs
 * through the Process hook of the auto-committing base handler.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.UserProfiles
{
    public class EditUserProfileHandler : AutoCommitMessageHandler<EditUserProfileRequest>
    {
        private readonly IUserProfileRepository repository;
        private readonly IMapper<UserProfile, UserProfileForEditionDTO> mapper;

        public EditUserProfileHandler(IUserProfileRepository repository,
            IMapper<UserProfile, UserProfileForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(EditUserProfileRequest request)
        {
            // The mapped DTO carries the stored id. When it comes back to SaveUserProfileHandler,
            // that profile is loaded and updated rather than a new one created.
            UserProfile profile = repository.FindById(request.Id);

            return new EditUserProfileResponse { Data = mapper.Map(profile) };
        }
    }
}
