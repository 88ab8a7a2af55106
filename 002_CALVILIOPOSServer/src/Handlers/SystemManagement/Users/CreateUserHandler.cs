/*
 * Answers a create-user request with an edit-form DTO mapped from a brand-new, unsaved User, so
 * the client starts from the entity's defaults, and writes nothing to the repository.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Users
{
    public class CreateUserHandler : AbstractMessageHandler<CreateUserRequest>
    {
        private readonly IMapper<User, UserForEditionDTO> mapper;

        public CreateUserHandler(IMapper<User, UserForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(CreateUserRequest message)
        {
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                // The new User is never saved here; it only becomes a stored user if the edited
                // DTO is later passed to the save handler.
                UserForEditionDTO dto = mapper.Map(new User());
                transaction.Commit();
                return new CreateUserResponse {Data = dto};
            }
        }
    }
}
