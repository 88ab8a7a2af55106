/*
 * Deletes a size group only when no product uses it. The group is found by id and the products in
 * it are looked up. If any exist, a DomainException listing their names is thrown. Otherwise the
 * group's sizes are cleared, the group is deleted and the deletion is audited.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.SizeGroups
{
	public class DeleteSizeGroupHandler : AutoCommitMessageHandler<DeleteSizeGroupRequest>
	{
		private readonly ISizeGroupRepository repository;
        private readonly IProductLoader productLoader;
        private readonly IAuditEventDAO auditory;

		public DeleteSizeGroupHandler(ISizeGroupRepository repository, IAuditEventDAO auditory, IProductLoader productLoader)
		{
			this.repository = repository;
            this.auditory = auditory;
            this.productLoader = productLoader;
		}

		protected override AbstractMessage Process(DeleteSizeGroupRequest request)
		{
            var group = repository.FindById(request.Id);

		    var products = productLoader.FindBySizeGroup(group);
            // Throwing here stops the handler before anything is changed. With products named
            // Small Cola and Large Cola, the message lists "Small Cola, Large Cola".
            if (products.Any())
            {
                throw new DomainException(Localize.Text(Res.Msg.MSG_SIZE_GROUP_CANNOT_BE_DELETED_BECAUSE_ITS_ASSIGNED_TO_SOME_PRODUCTS, 
                    string.Join(", ", products.Select(x => x.Name).ToArray())));
            }

			// The group's size values are emptied before the group itself is passed to Delete.
			group.SetValues(Enumerable.Empty<Domain.Catalogue.Size>());
			repository.Delete(group);
            // The audit text is built from the group object after Delete, using the name it was
            // read with.
            auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.SIZE_GROUP_DELETED, request).Text(Res.Msg.MSG_SIZE_GROUP_DELETED, Audit.String(group)));

			return new DeleteSizeGroupResponse();
		}
	}
}
