/*
 * Persists a color group sent from the edit form and records an audit event for it. Process builds
 * or updates the entity through GetColorGroup and saves it through the repository. It then
 * registers a DataSaved audit entry whose text and details come from the saved item. Validation is
 * a separate request, and none of its checks are repeated here.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using Color = CALVILIO.POS.Domain.Catalogue.Color;
using ColorDTO = CALVILIO.POS.Bus.Common.DTOs.ColorDTO;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.ColorGroups
{
    public class SaveColorGroupHandler : AutoCommitMessageHandler<SaveColorGroupRequest>
    {
        private readonly IColorGroupRepository repository;
        private readonly IAuditEventDAO auditory;
        private readonly IMapper<Bus.Common.DTOs.ColorDTO, Color> mapper;

        public SaveColorGroupHandler(IColorGroupRepository repository, IAuditEventDAO auditory, IMapper<ColorDTO, Color> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(SaveColorGroupRequest request)
        {
            var item = this.GetColorGroup(request.Data);
            this.repository.Save(item);
            auditory.Register(Audit.Event(AuditEventType.DataSaved, request).Text(Res.Msg.MSG_COLOR_GROUP_SAVED, Audit.String(item)).Details(Audit.Details(item)));
            return new SaveColorGroupResponse();
        }

        private ColorGroup GetColorGroup(Bus.SystemManagement.DTOs.ColorGroupForEditionDTO dto)
        {
            // Id 0 means a new group, which is the value DuplicateColorGroupHandler sets on
            // copies. Any other id loads the stored group, so its name and values are overwritten
            // in place.
            var colorGroup = dto.Id == 0 ? new ColorGroup() : this.repository.FindById(dto.Id);
            // The name is trimmed here so stored names line up with the trimmed comparison in
            // ValidateColorGroupHandler.
            colorGroup.Name = dto.Name.Trim();
            colorGroup.SetValues(dto.Values.Select(x => this.mapper.Map(x)));
            return colorGroup;
        }
    }
}
