/*
 * Maps a POS group to its edit DTO, copying only its Id and Name.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class PosGroupToPosGroupForEditionDTOMapper : IMapper<PosGroup, PosGroupForEditionDTO>
    {
        public PosGroupForEditionDTO Map(PosGroup source)
        {
            return new PosGroupForEditionDTO
            {
              Id = source.Id,
              Name = source.Name
            };
        }       
    }
}
