/*
 * Creates or renames a point-of-sale group from an edition DTO and registers an audit event.
 * GetGroup resolves the entity, saving it first when it is new, and then sets its trimmed name.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PointsOfSaleGroups
{
    public class SavePosGroupHandler : AutoCommitMessageHandler<SavePosGroupRequest>
    {
        private readonly IPosGroupRepository repository;
        private readonly IAuditEventDAO auditory;

        public SavePosGroupHandler(IPosGroupRepository repository, IAuditEventDAO auditory)
        {
            this.repository = repository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(SavePosGroupRequest request)
        {
            var posGroup = GetGroup(request.Data);
            
            auditory.Register(Services.Audit.Event(AuditEventType.ABM_PosGrupoGuardar, request)
                .Text(Res.Msg.MSG_POS_GROUP_SAVED, Services.Audit.String(posGroup)));
            return new SavePosGroupResponse();
        }

        private PosGroup GetGroup(PosGroupForEditionDTO dto)
        {
            // Id 0 selects a fresh group; any other id loads the stored one.
            var posGroup = dto.Id == 0 ? new PosGroup(dto.Name) : repository.FindById(dto.Id);

            // Only an entity still without an id is passed to Save; a group loaded from the
            // repository is changed in place.
            if (posGroup.Id == 0) 
            {
                repository.Save(posGroup);
            }
            // The name is trimmed and set after the Save call, so a new group ends up with the
            // trimmed name, e.g. " Bar " becomes "Bar".
            posGroup.Name = dto.Name.Trim();

            return posGroup;
        }
    }
}
