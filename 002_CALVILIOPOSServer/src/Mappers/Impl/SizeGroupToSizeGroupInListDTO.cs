/*
 * Summarizes a size group for list display by joining its size names into one string.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;
using System.Linq;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class SizeGroupToSizeGroupInListDTO : IMapper<SizeGroup, SizeGroupInListDTO>
    {
        public SizeGroupInListDTO Map(SizeGroup source)
        {
            return new SizeGroupInListDTO
            {
                Id=source.Id,
                Name=source.Name,
                GroupSummary = string.Join(", ", source.GetValues().Select(x => x.Name).ToArray())
            };
        }
    }
}
