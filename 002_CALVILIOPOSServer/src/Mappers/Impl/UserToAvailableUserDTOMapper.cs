/*
 * Builds the DTO for a user who can be picked, carrying the user's id, the name and the style
 * converted by the injected style mapper.
 */
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class UserToAvailableUserDTOMapper : IMapper<User, AvailableUserDTO>
    {
        private readonly IMapper<Style, CALVILIO.POS.Bus.Common.DTOs.StyleDTO> mapper;

        public UserToAvailableUserDTOMapper(IMapper<Style, CALVILIO.POS.Bus.Common.DTOs.StyleDTO> mapper)
        {
            this.mapper = mapper;
        }

        public AvailableUserDTO Map(User source)
        {
            // Only these three values are set on the DTO.
            return new AvailableUserDTO
                       {
                           Id = source.Id,
                           Name = source.Name,
                           Style = mapper.Map(source.Style)

                       };

        }
    }
}
