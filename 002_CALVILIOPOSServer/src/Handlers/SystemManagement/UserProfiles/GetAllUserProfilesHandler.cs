/*
 * Returns every user profile as a list DTO. Each entity from FindAll is mapped in repository order
 * and gathered into an array inside Process.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using System.Linq;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.UserProfiles
{
    public class GetAllUserProfilesHandler : AutoCommitMessageHandler<GetAllUserProfilesRequest>
    {
        private readonly IUserProfileRepository repository;
        private readonly IMapper<UserProfile, UserProfileInListDTO> mapper;

        public GetAllUserProfilesHandler(IUserProfileRepository repository, IMapper<UserProfile, UserProfileInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetAllUserProfilesRequest request)
        {
            // ToArray runs the query and every mapping inside Process. The response therefore
            // holds a filled array rather than a deferred enumeration.
            return new GetAllUserProfilesResponse { All = repository.FindAll().Select(x => mapper.Map(x)).ToArray() };
        }
    }
}
