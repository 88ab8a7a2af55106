/*
 * Builds the size-group editing DTO. Id and name are copied, and each size in the group is
 * converted through the injected Size-to-SizeDTO mapper.
 */
using System.Collections.Generic;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class SizeGroupToSizeGroupForEditionDTOMapper : IMapper<SizeGroup, SizeGroupForEditionDTO>
    {
        private readonly IMapper<Size, SizeDTO> mapper;

        public SizeGroupToSizeGroupForEditionDTOMapper(IMapper<Size, SizeDTO> mapper)
        {
            this.mapper = mapper;
        }

        public SizeGroupForEditionDTO Map(SizeGroup source)
        {
            return new SizeGroupForEditionDTO()
            {
                Id = source.Id,
                Name = source.Name,
                Values = new List<Size>(source.GetValues()).ConvertAll(mapper.Map).ToArray()
            };
        }
    }
}
