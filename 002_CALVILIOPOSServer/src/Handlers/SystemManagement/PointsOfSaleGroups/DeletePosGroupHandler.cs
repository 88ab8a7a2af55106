/*
 * Deletes a point-of-sale group unless some point of sale still belongs to it. In that case it
 * throws a DomainException with a localized message. Deletion is followed by an audit entry naming
 * the group.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PointsOfSaleGroups
{
    public class DeletePosGroupHandler : AutoCommitMessageHandler<DeletePosGroupRequest>
    {
        private readonly IPosGroupRepository posGroupRepository;
        private readonly IPosRepository posRepository;
        private readonly IAuditEventDAO auditory;

        public DeletePosGroupHandler(IPosGroupRepository posGroupRepository, IPosRepository posRepository, IAuditEventDAO auditory)
        {
            this.posGroupRepository = posGroupRepository;
            this.posRepository = posRepository;
            this.auditory = auditory;
        }

        protected override AbstractMessage Process(DeletePosGroupRequest message)
        {
            var posGroup = posGroupRepository.FindById(message.Id);

            // Every point of sale is loaded and tested against the group id, so one associated
            // point of sale is enough to block the delete.
            var hasPoss = posRepository.FindAll().Any(x => x.Group.Id == message.Id);
            if (hasPoss)
            {
                throw new DomainException(Localize.Text(Res.Msg.MSG_CANNOT_DELETE_POS_GROUP_WITH_ASSOCIATED_POS));
            }
            
            // Audit text is built from posGroup after Delete, using the object already held in
            // memory.
            posGroupRepository.Delete(posGroup);
            auditory.Register(Services.Audit.Event(Bus.Security.DTOs.AuditEventType.ALTAS_FamiliasDeposito, message)
                .Text(Res.Msg.MSG_POS_GROUP_DELETED, Services.Audit.String(posGroup)));

            return new DeleteFamilyResponse();
        }
    }
}
