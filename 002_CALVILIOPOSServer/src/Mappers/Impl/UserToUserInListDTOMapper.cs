/*
 * Produces a user list row from the id, the name and the name of the user's profile. Profile is
 * dereferenced, so a user with a null Profile cannot be mapped.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class UserToUserInListDTOMapper : IMapper<User, UserInListDTO>
    {
        public UserInListDTO Map(User source)
        {
            return new UserInListDTO
                       {
                           Id = source.Id,
                           Name = source.Name,
                           ProfileName = source.Profile.Name
                       };
        }
    }
}
