/*
 * Returns the editable form of a brand-new custom user profile, so the client starts from the
 * defaults of an unsaved profile.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.UserProfiles
{
    public class CreateUserProfileHandler : Common.AutoCommitMessageHandler<CreateUserProfileRequest>
    {
        private readonly IMapper<
            UserProfile,
            Bus.SystemManagement.DTOs.UserProfileForEditionDTO>mapper;

        public CreateUserProfileHandler(
            IMapper<
                UserProfile,
                Bus.SystemManagement.DTOs.UserProfileForEditionDTO> mapper )
        {
            this.mapper = mapper;
        }

        /// <summary>
        /// Nothing is loaded or stored here; the DTO comes only from mapping a freshly constructed
        /// CustomProfile.
        /// </summary>
        protected override AbstractMessage Process( CreateUserProfileRequest request )
        {
            var dto = new CreateUserProfileResponse()
            {
                Data = mapper.Map(new CustomProfile())
            };

            return dto;
        }
    }
}
