/*
 * Lists the users flagged ShowInPos, each mapped to an AvailableUserDTO, inside a transaction the
 * handler opens and commits itself.
 */
using System.Linq;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.Security.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.Stack.Persistence;
using CALVILIO.POS.Bus.Common.Errors;

namespace CALVILIO.POS.Server.Handlers.Security
{
    public class GetAvailableUsersHandler : AbstractMessageHandler<GetAvailableUsersRequest>
    {
        readonly IUserRepository userRepository;
        readonly IMapper<User, AvailableUserDTO> mapper;

        public GetAvailableUsersHandler(IUserRepository userRepository, IMapper<User, AvailableUserDTO> mapper)
        {
            this.userRepository = userRepository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(GetAvailableUsersRequest message)
        {
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                // Users whose ShowInPos is false are left out. Where and Select are deferred, so
                // nothing is enumerated or mapped on this line.
                var users = userRepository.FindAll().Where(x => x.ShowInPos).Select(x => mapper.Map(x));

                // ToArray forces the query and the mapping to run here, inside the open
                // transaction and before Commit. With no matching users the array is empty.
                var response = new GetAvailableUsersResponse { Users = users.ToArray() };
                transaction.Commit();
                return response;
            }
        }
    }
}
