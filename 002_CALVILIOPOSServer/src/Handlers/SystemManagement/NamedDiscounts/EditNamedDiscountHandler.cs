/*
 * Loads one named discount by id and returns it mapped to the edit form DTO, without changing it.
 * The create and duplicate handlers use the same mapper type, so all three return the same form
 * shape.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.NamedDiscounts
{
    public class EditNamedDiscountHandler : AutoCommitMessageHandler<EditNamedDiscountRequest>
    {
        private readonly INamedDiscountRepository repository;
        private readonly IMapper<NamedDiscount, Bus.SystemManagement.DTOs.NamedDiscountForEditionDTO> mapper;

        public EditNamedDiscountHandler(INamedDiscountRepository repository, 
                                        IMapper<NamedDiscount, Bus.SystemManagement.DTOs.NamedDiscountForEditionDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(EditNamedDiscountRequest request)
        {
            // Whatever FindById returns for the request id goes straight to the mapper.
            var discount = this.repository.FindById(request.Id);

            var data = this.mapper.Map(discount);
            return new EditNamedDiscountResponse { Data = data };
        }
    }
}
