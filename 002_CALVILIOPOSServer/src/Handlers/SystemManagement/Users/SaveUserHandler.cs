/*
 * Persists a user from the edit-form DTO: GetUser creates a new User or loads the existing one and
 * copies the DTO's fields onto it, then Handle saves it and registers an UPDATE_USER audit event
 * with the user's details, all in one transaction committed at the end. The field checks live in
 * ValidateUserHandler, which takes the same DTO.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Users
{
    public class SaveUserHandler : AbstractMessageHandler<SaveUserRequest>
    {
        private readonly IUserRepository repository;
        private readonly IAuditEventDAO auditory;
        private readonly IStyleService styleService;
        private readonly ILanguageNameConverter converter;
        private readonly IUserProfileRepository profileRepository;
        
        public SaveUserHandler(
            IUserRepository repository,
            IAuditEventDAO auditory,
            IStyleService styleService,
            ILanguageNameConverter converter,
            IUserProfileRepository profileRepository)
        {
            this.repository = repository;
            this.profileRepository = profileRepository;
            this.converter = converter;
            this.styleService = styleService;
            this.auditory = auditory;
        }

        public override AbstractMessage Handle(SaveUserRequest message)
        {
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                User user = GetUser(message.Data);
                repository.Save(user);
                auditory.Register(Audit
                                  .Event(AuditEventType.UPDATE_USER, message)
                                  .Text(Res.Msg.MSG_USER_SAVED, Audit.String(user))
                                  .Details(Audit.Details(user)));
                transaction.Commit();
            }
            return new SaveUserResponse();
        }
        
        /// <summary>
        /// Id 0 is the new-user marker, as set by DuplicateUserHandler; any other id is loaded from
        /// the repository.
        /// </summary>
        private User GetUser(UserForEditionDTO dto)
        {
            User user = dto.Id == 0 ? new User() : repository.FindById(dto.Id);
            // Name, password and card number are stored trimmed, matching how ValidateUserHandler
            // compares trimmed input.
            user.Name = dto.Name.Trim();
            user.Password = dto.Password.Trim();
            user.CardNumber = dto.CardNumber.Trim();
            // The language held in the DTO is turned into a code by the converter before storing.
            user.LanguageCode = converter.GetCode(dto.Language);
            // The DTO's style is synchronized into the user's own style object instead of
            // replacing it.
            styleService.Synchronize(dto.Style, user.Style);
            // The profile is reloaded from the repository by id, so only the id of the DTO's
            // profile is used.
            user.Profile = profileRepository.FindById(dto.Profile.Id);
            user.ShowInPos = dto.ShowInPos;
            return user;
        }
    }
}
