/*
 * Produces an unsaved copy of a stored family as an edition DTO for the client to adjust. It maps
 * the original, clears the Id, and prefixes the name and the style text with the localized copy-of
 * message. It also empties the product list. The transaction is rolled back rather than committed.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Families
{
    [Handler]
    public class DuplicateFamilyHandler : AbstractMessageHandler<DuplicateFamilyRequest>
    {
        private readonly IFamilyRepository repository;
        private readonly IMapper<Domain.Catalogue.Family, Bus.SystemManagement.DTOs.FamilyForEditionDTO> mapper;

        public DuplicateFamilyHandler(IFamilyRepository repository,
            IMapper<Domain.Catalogue.Family, Bus.SystemManagement.DTOs.FamilyForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(DuplicateFamilyRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var originalFamily = repository.FindById(message.Id);
                var duplicatedFamily = mapper.Map(originalFamily);
                // With Id 0, SaveFamilyHandler.GetFamily creates a new Family, so saving the copy
                // inserts a family instead of overwriting the original.
                duplicatedFamily.Id = 0;
                duplicatedFamily.Name = Localize.Text(Res.Msg.MSG_COPY_OF, duplicatedFamily.Name);
                duplicatedFamily.Style.Text = Localize.Text(Res.Msg.MSG_COPY_OF, duplicatedFamily.Style.Text);
                // Products are not copied. SaveFamilyHandler sets product.Family for every listed
                // product, so saving a copy that listed them would move those products away from
                // the original family.
                duplicatedFamily.FamilyProducts = new Bus.SystemManagement.DTOs.ProductInGroupDTO[0];
                // Rolling back keeps anything touched in the unit of work from being persisted,
                // since only the returned DTO is wanted.
                tx.Rollback();

                return new DuplicateFamilyResponse { Data = duplicatedFamily };
            }
        }
    }
}
