/*
 * Returns the product families whose ShowInPos flag is set, each converted by the injected family
 * mapper into a list DTO for the response.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.DisplayOrder
{
    public class GetAllVisibleFamiliesHandler : AutoCommitMessageHandler<GetAllVisibleFamiliesRequest>
    {
        private readonly IFamilyRepository familyRepository;
        /// <summary>
        /// The mapper decides what each list entry contains; this handler only filters and
        /// collects.
        /// </summary>
        private readonly IMapper<Family, FamilyInListDTO> mapper;

        public GetAllVisibleFamiliesHandler(IFamilyRepository familyRepository, IMapper<Family, FamilyInListDTO> mapper)
        {
            this.familyRepository = familyRepository;
            this.mapper = mapper;
        }

        protected override AbstractMessage Process(GetAllVisibleFamiliesRequest request)
        {
            // Families with ShowInPos false are dropped before mapping. ToArray runs the mapper
            // once per remaining family, so an empty array comes back when none are visible.
            var families = familyRepository.FindAll()
                .Where(x => x.ShowInPos).Select(x => mapper.Map(x))
                .ToArray();

            return new GetAllVisibleFamiliesResponse { Families = families };
        }
    }
}
