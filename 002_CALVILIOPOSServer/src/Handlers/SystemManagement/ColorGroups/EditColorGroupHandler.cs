/*
 * Loads one color group by id and returns it mapped to the edition DTO for the edit form. Only
 * Process is overridden, so this class opens no transaction itself.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.ColorGroups
{
    public class EditColorGroupHandler : AutoCommitMessageHandler<EditColorGroupRequest>
    {
        private readonly IColorGroupRepository repository;
        private readonly IMapper<ColorGroup, ColorGroupForEditionDTO> mapper;

        public EditColorGroupHandler(IColorGroupRepository repository, IMapper<ColorGroup, ColorGroupForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(EditColorGroupRequest request)
        {
            var colorGroup = this.repository.FindById(request.Id);
            // The DTO keeps the stored Id, so a later save updates this group rather than creating
            // a new one.
            var dto = this.mapper.Map(colorGroup);
            return new EditColorGroupResponse { Data = dto };
        }
    }
}
