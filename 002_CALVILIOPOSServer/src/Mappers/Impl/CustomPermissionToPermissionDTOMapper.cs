/*
 * Maps a CustomPermission to a PermissionDTO. Application holds the description text of its
 * ApplicationType, Description holds the permission's Name, and Id is copied.
 */
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Domain.Security;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class CustomPermissionToPermissionDTOMapper : IMapper<CustomPermission, PermissionDTO>
    {
        public PermissionDTO Map(CustomPermission source)
        {
            return new PermissionDTO
            {
                Application = source.ApplicationType.GetDescription(),
                Description = source.Name,
                Id = source.Id
            };
        }
    }
}
