/*
 * Lists every named discount as a list-row DTO. It uses the list mapper rather than the edit-form
 * mapper.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.NamedDiscounts
{
    public class GetAllNamedDiscountsHandler : AutoCommitMessageHandler<GetAllNamedDiscountsRequest>
    {
        private readonly INamedDiscountRepository repository;
        private readonly IMapper<NamedDiscount, Bus.SystemManagement.DTOs.NamedDiscountInListDTO> mapper;

        public GetAllNamedDiscountsHandler(INamedDiscountRepository repository, 
            IMapper<NamedDiscount, Bus.SystemManagement.DTOs.NamedDiscountInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetAllNamedDiscountsRequest request)
        {
            var response = new GetAllNamedDiscountsResponse();
            // ToArray runs the query here, so the response holds ready DTOs and not a deferred
            // sequence. An empty repository gives an empty array, not null.
            response.All = (from nameDiscount in this.repository.FindAll() select mapper.Map(nameDiscount)).ToArray();
            return response;
        }
    }
}
