/*
 * Builds a blank colour group for an editor: a new ColorGroup is created in memory and mapped to
 * its edition DTO, which is returned as the response data.
 */
using System.Runtime.CompilerServices;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.ColorGroups
{
    public class CreateColorGroupHandler : AutoCommitMessageHandler<CreateColorGroupRequest>
    {
        private readonly IMapper<ColorGroup, ColorGroupForEditionDTO> mapper;

        public CreateColorGroupHandler(IMapper<ColorGroup, ColorGroupForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(CreateColorGroupRequest request)
        {
            // The entity is not handed to any repository here; only its mapped DTO leaves the
            // handler.
            ColorGroup entity = new ColorGroup();
            ColorGroupForEditionDTO dto = this.mapper.Map(entity);
            return new CreateColorGroupResponse { Data = dto};
        }
    }
}
