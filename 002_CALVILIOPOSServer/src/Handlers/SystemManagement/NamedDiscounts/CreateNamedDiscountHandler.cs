/*
 * Returns an edit form for a new named discount. The form is built by mapping a blank, in-memory
 * line discount with empty name and code, a zero rate and a fresh custom permission.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.NamedDiscounts
{
    public class CreateNamedDiscountHandler : Common.AbstractMessageHandler<CreateNamedDiscountRequest>
    {
        private readonly IMapper<NamedDiscount, Bus.SystemManagement.DTOs.NamedDiscountForEditionDTO> mapper;

        public CreateNamedDiscountHandler(IMapper<NamedDiscount, Bus.SystemManagement.DTOs.NamedDiscountForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(CreateNamedDiscountRequest message)
        {
            // Opens its own transaction on the current unit of work and commits it before
            // returning. The blank discount is not saved to any repository here.
            using(var uow = UnitOfWork.Current.BeginTransaction())
            {
                var data = mapper.Map(new NamedDiscount("", "", 0, new CustomPermission(), NamedDiscountType.LineDiscount));
                uow.Commit();
                return new CreateNamedDiscountResponse { Data = data };
            }
        }
    }
}
