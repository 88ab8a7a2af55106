/*
 * Copies only a major group's id and name into a list-row DTO, with no repository or nested mapper
 * involved.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class MajorGroupToMajorGroupInListDTOMapper : IMapper<MajorGroup, MajorGroupInListDTO>
    {
        public MajorGroupInListDTO Map(MajorGroup source)
        {
            return new MajorGroupInListDTO
                       {
                           Id = source.Id,
                           Name = source.Name
                       };
        }
    }
}
