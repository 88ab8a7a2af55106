/*
 * Builds a point-of-sale list row from its id, its name and the name of its group. Group is
 * dereferenced, so a point of sale with a null Group cannot be mapped.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class PosToPosInListDTOMapper : IMapper<Pos, PosInListDTO>
    {
        public PosInListDTO Map(Pos source)
        {
            return new PosInListDTO
                       {
                           Id = source.Id,
                           Name = source.Name,
                           Group = source.Group.Name
                       };
        }
    }
}
