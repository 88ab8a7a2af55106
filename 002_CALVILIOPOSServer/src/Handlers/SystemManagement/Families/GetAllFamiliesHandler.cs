/*
 * Returns every family the repository's FindAll yields, each mapped to the list DTO, with no
 * filtering. The handler derives from AutoCommitMessageHandler and implements Process, not Handle.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Families
{
    [Handler]
    public class GetAllFamiliesHandler : AutoCommitMessageHandler<GetAllFamiliesRequest>
    {
        private readonly IFamilyRepository repository;
        private readonly IMapper<Domain.Catalogue.Family, Bus.SystemManagement.DTOs.FamilyInListDTO> mapper;

        public GetAllFamiliesHandler(IFamilyRepository repository,
            IMapper<Domain.Catalogue.Family, Bus.SystemManagement.DTOs.FamilyInListDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetAllFamiliesRequest request)
        {
            // ToArray runs the mapping inside Process instead of deferring it until the response's
            // array is read.
            return new GetAllFamiliesResponse { All = repository.FindAll().Select(x => mapper.Map(x)).ToArray() };
        }
    }
}
