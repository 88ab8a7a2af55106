/*
 * Maps a display profile to its list entry, keeping only Id and Name.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Display;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ActionDisplayProfileToActionDisplayProfileInListDTOMapper : IMapper<ActionDisplayProfile, ActionDisplayProfileInListDTO>
    {
        public ActionDisplayProfileInListDTO Map(ActionDisplayProfile source)
        {
            return new ActionDisplayProfileInListDTO()
            {
                Id = source.Id,
                Name = source.Name
            };
        }
    }
}
