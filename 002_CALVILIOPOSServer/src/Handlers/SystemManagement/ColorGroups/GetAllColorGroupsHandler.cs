/*
 * Returns every stored color group as list DTOs, mapping each entity through the injected list
 * mapper.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.ColorGroups
{
    public class GetAllColorGroupsHandler : AutoCommitMessageHandler<GetAllColorGroupsRequest>
    {
        private readonly IColorGroupRepository repository;
        private readonly IMapper<ColorGroup, ColorGroupInListDTO> mapper;

        public GetAllColorGroupsHandler(IColorGroupRepository repository, IMapper<ColorGroup, ColorGroupInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetAllColorGroupsRequest request)
        {
            // Select is lazy, so ToArray makes all mapping happen here inside Process. The
            // response then holds a finished array, which is simply empty when no groups are
            // stored.
            var dto = this.repository.FindAll().Select(x => mapper.Map(x)).ToArray();
            return new GetAllColorGroupsResponse { All = dto };
        }
    }
}
