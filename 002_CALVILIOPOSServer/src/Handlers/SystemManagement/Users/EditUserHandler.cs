/*
 * Loads one user by the request's id and returns it mapped to the same edit-form DTO type that
 * SaveUserHandler and ValidateUserHandler take as input.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Users
{
    public class EditUserHandler : AbstractMessageHandler<EditUserRequest>
    {
        private readonly IUserRepository repository;
        private readonly IMapper<User, UserForEditionDTO> mapper;

        public EditUserHandler(IUserRepository repository, IMapper<User, UserForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(EditUserRequest message)
        {
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                User user = repository.FindById(message.Id);
                // Mapping happens inside the transaction and before Commit, so any related data
                // the mapper reads from the user is read while the transaction is open.
                EditUserResponse response = new EditUserResponse {Data = mapper.Map(user)};
                transaction.Commit();
                return response;
            }
        }
    }
}
