/*
 * Returns every action display profile, each mapped into the lighter list DTO.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Display;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.DisplayOrder
{
    public class GetAllActionDisplayProfilesHandler : AutoCommitMessageHandler<GetAllActionDisplayProfilesRequest>
    {
        readonly IActionDisplayProfileRepository repository;
        readonly IMapper<ActionDisplayProfile, ActionDisplayProfileInListDTO> mapper;

        public GetAllActionDisplayProfilesHandler(IActionDisplayProfileRepository repository, IMapper<ActionDisplayProfile, ActionDisplayProfileInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetAllActionDisplayProfilesRequest request)
        {
            // Each profile is mapped one by one. ToArray runs the mapping right away, inside this
            // request, and yields an empty array when FindAll returns no profiles.
            var actionDisplayProfiles = this.repository.FindAll();
            var response = new GetAllActionDisplayProfilesResponse
            {
                All = actionDisplayProfiles.Select(x => this.mapper.Map(x)).ToArray()
            };

            return response;
        }
    }
}
