/*
 * Maps a POS group to its list DTO, copying only its Id and Name.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class PosGroupToPosGroupInListDTOMapper : IMapper<PosGroup, PosGroupInListDTO>
    {
        public PosGroupInListDTO Map(PosGroup source)
        {
            return new PosGroupInListDTO
            {                
                Id = source.Id,
                Name = source.Name
            };
        }     
    }
}
