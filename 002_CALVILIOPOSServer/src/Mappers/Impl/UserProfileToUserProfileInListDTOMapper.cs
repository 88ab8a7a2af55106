/*
 * Reduces a user profile to the id, name and admin flag shown in profile lists, with no lookups
 * and no other fields.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Security;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class UserProfileToUserProfileInListDTOMapper : IMapper<UserProfile, UserProfileInListDTO>
    {
        public UserProfileInListDTO Map(UserProfile source)
        {
            return new UserProfileInListDTO
            {
                Id = source.Id,
                Name = source.Name,
                IsAdmin = source.IsAdmin
            };
        }
    }
}
