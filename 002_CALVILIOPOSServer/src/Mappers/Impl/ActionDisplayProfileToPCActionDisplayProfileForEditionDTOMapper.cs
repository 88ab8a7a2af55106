/*
 * Maps a display profile to its edit DTO. Each of the three action collections is copied into a
 * new array, so the DTO does not share the profile's collections.
 */
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Display;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ActionDisplayProfileToPCActionDisplayProfileForEditionDTOMapper : IMapper<ActionDisplayProfile, ActionDisplayProfileForEditionDTO> {
        public ActionDisplayProfileForEditionDTO Map(ActionDisplayProfile source)
        {
            return new ActionDisplayProfileForEditionDTO()
            {
                Id = source.Id,
                Name = source.Name,
                CommonActions = source.CommonActions.ToArray(),
                OtherActions = source.OtherActions.ToArray(),
                QuickActions = source.QuickActions.ToArray()
            };
        }
    }
}
