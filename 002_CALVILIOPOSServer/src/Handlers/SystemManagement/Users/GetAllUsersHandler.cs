/*
 * Returns every user from the repository mapped to the list-row DTO, as an array in the response.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;
using System.Linq;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Users
{
    public class GetAllUsersHandler : AbstractMessageHandler<GetAllUsersRequest>
    {
        private readonly IUserRepository repository;
        private readonly IMapper<User, UserInListDTO> mapper;

        public GetAllUsersHandler(IUserRepository repository, IMapper<User, UserInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(GetAllUsersRequest message)
        {
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                // Select is deferred, so no mapping happens here; the mappings run when ToArray is
                // called below, which must stay before Commit so every user is read while the
                // transaction is open.
                var users = repository
                    .FindAll()
                    .Select(user => mapper.Map(user));
                // An empty repository gives an empty array, not null.
                GetAllUsersResponse response = new GetAllUsersResponse { All = users.ToArray() };
                transaction.Commit();
                return response;
            }
        }
    }
}
