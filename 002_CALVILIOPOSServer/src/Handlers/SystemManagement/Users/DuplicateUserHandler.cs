/*
 * Builds an edit-form DTO pre-filled from an existing user so the client can create a copy,
 * without changing stored data.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Users
{
    public class DuplicateUserHandler : AbstractMessageHandler<DuplicateUserRequest>
    {
        private readonly IUserRepository repository;
        private readonly IMapper<User, UserForEditionDTO> mapper;

        public DuplicateUserHandler(IUserRepository repository, IMapper<User, UserForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(DuplicateUserRequest message)
        {
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                User user = repository.FindById(message.Id);
                UserForEditionDTO dto = mapper.Map(user);
                // Id 0 marks the DTO as new, so SaveUserHandler will create a separate user
                // instead of overwriting the source.
                dto.Id = 0;
                dto.Name = Localize.Text(Res.Msg.MSG_COPY_OF, dto.Name);
                // Password and card number are cleared rather than copied; ValidateUserHandler
                // rejects a card number already held by another user, so a copied one would fail
                // validation.
                dto.Password = string.Empty;
                dto.Style.Text = Localize.Text(Res.Msg.MSG_COPY_OF, dto.Style.Text);
                dto.CardNumber = string.Empty;
                // Rolling back rather than committing leaves stored data as it was; the copy
                // exists only in the returned DTO.
                transaction.Rollback();
                return new DuplicateUserResponse {Data = dto};
            }
        }
    }
}
