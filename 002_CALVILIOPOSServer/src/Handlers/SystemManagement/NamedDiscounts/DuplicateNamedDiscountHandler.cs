/*
 * Builds an edit form filled from an existing named discount so it can be saved as a new one.
 * Nothing is written here.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.NamedDiscounts
{
    public class DuplicateNamedDiscountHandler : AutoCommitMessageHandler<DuplicateNamedDiscountRequest>
    {
        private readonly INamedDiscountRepository repository;
        private readonly IMapper<NamedDiscount, Bus.SystemManagement.DTOs.NamedDiscountForEditionDTO> mapper;

        public DuplicateNamedDiscountHandler(INamedDiscountRepository repository, IMapper<NamedDiscount, Bus.SystemManagement.DTOs.NamedDiscountForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(DuplicateNamedDiscountRequest request)
        {
            var discount = this.repository.FindById(request.Id);

            var data = this.mapper.Map(discount);
            // Id 0 detaches the copy from the source. The save handler looks up this id and builds
            // a new discount when the lookup returns null.
            data.Id = 0;
            // Both the name and the style text are set from the localized copy-of message.
            data.Name = Localize.Text(Msg.MSG_COPY_OF, data.Name);
            data.Style.Text = Localize.Text(Msg.MSG_COPY_OF, data.Name);

            return new DuplicateNamedDiscountResponse() { Data = data };
        }
    }
}
