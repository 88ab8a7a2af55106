/*
 * Builds an unsaved copy of an existing user profile for the editor. It loads the profile by id
 * inside its own transaction, maps it to an edition DTO, clears the id, and wraps the name in the
 * localized copy-of message. It then rolls the transaction back and returns only the DTO.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.UserProfiles
{
    public class DuplicateUserProfileHandler : AbstractMessageHandler<DuplicateUserProfileRequest>
    {
        private readonly IUserProfileRepository repository;
        private readonly IMapper<UserProfile, UserProfileForEditionDTO> mapper;

        public DuplicateUserProfileHandler(IUserProfileRepository repository,
            IMapper<UserProfile, UserProfileForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(DuplicateUserProfileRequest message)
        {
            // The transaction is opened here by hand because this class derives from
            // AbstractMessageHandler, not from the auto-committing base.
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                UserProfile profile = repository.FindById(message.Id);
                UserProfileForEditionDTO result = mapper.Map(profile);
                // Id 0 makes SaveUserProfileHandler create a new CustomProfile when this DTO is
                // saved, instead of overwriting the source profile.
                result.Id = 0;
                result.Name = Localize.Text(Res.Msg.MSG_COPY_OF, result.Name);

                // This is a rollback rather than a commit, so nothing read here is written back.
                // Returning inside the using block still disposes the transaction.
                transaction.Rollback();

                return new DuplicateUserProfileResponse { Data = result };
            }
        }
    }
}
