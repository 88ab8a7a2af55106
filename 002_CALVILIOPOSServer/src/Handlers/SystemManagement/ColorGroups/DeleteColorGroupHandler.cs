/*
 * Deletes a colour group unless products still use it. The group is loaded by id and the products
 * referencing it are looked up; any match aborts with a DomainException naming those products.
 * Otherwise the group's colour values are cleared, the group is deleted, and an audit event
 * records it.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.ColorGroups
{
    public class DeleteColorGroupHandler : AutoCommitMessageHandler<DeleteColorGroupRequest>
    {
        private readonly IColorGroupRepository repository;
        private readonly IAuditEventDAO auditory;
        private readonly IProductLoader productLoader;

        public DeleteColorGroupHandler(IColorGroupRepository repository, IAuditEventDAO auditory, IProductLoader productLoader)
        {
            this.repository = repository;
            this.auditory = auditory;
            this.productLoader = productLoader;
        }

        protected override AbstractMessage Process(DeleteColorGroupRequest request)
        {
            var colorGroup = this.repository.FindById(request.Id);
            var containingProducts = this.productLoader.FindByColorGroup(colorGroup);

            // Example: products named Shirt and Cap give the message argument "Shirt, Cap".
            // Nothing is changed before the throw.
            if (containingProducts.Any())
                throw new DomainException(Localize.Text(Msg.MSG_COLOR_GROUP_CANNOT_BE_DELETED_BECAUSE_ITS_ASSIGNED_TO_SOME_PRODUCTS, string.Join(", ", containingProducts.Select(x => x.Name).ToArray())));

            // The values are replaced with an empty array before Delete, so the group goes to the
            // repository with no colours attached.
            colorGroup.SetValues(new Color[0]);
            this.repository.Delete(colorGroup);

            // Logged after Delete. Audit.String reads the colorGroup object still held in memory.
            this.auditory.Register(Audit.Event(AuditEventType.COLOR_GROUP_DELETED, request).Text(Msg.MSG_COLOR_GROUP_DELETED, Audit.String(colorGroup)));
            return new DeleteColorGroupResponse();
        }
    }
}
