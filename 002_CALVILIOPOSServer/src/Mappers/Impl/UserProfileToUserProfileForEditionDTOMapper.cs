/*
 * Prepares a user profile for the permission editor. Map returns the profile's current permissions
 * together with the full catalogue it can choose from, both as PermissionDTOs. Standard
 * permissions go through one mapper and custom permissions through another, and in each list the
 * standard ones come first.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Security;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Security;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class UserProfileToUserProfileForEditionDTOMapper : IMapper<UserProfile, UserProfileForEditionDTO>
    {
        private readonly IMapper<Permission, PermissionDTO> permissionMapper;
        private readonly IMapper<CustomPermission, PermissionDTO> customPermissionMapper;
        private readonly ICustomPermissionRepository customPermissionRepository;

        public UserProfileToUserProfileForEditionDTOMapper(
            IMapper<Permission, PermissionDTO> permissionMapper,
            IMapper<CustomPermission, PermissionDTO> customPermissionMapper,
            ICustomPermissionRepository customPermissionRepository)
        {
            this.permissionMapper = permissionMapper;
            this.customPermissionMapper = customPermissionMapper;
            this.customPermissionRepository = customPermissionRepository;
        }

        private IEnumerable<PermissionDTO> MapNonObsoletePermissionsFrom(IEnumerable<Permission> permissions)
        {
            // Permissions that PermissionHelper.IsObsolete flags are dropped from the profile's
            // assigned set before mapping.
            return permissions.Where(p => !PermissionHelper.IsObsolete(p)).Select(p => this.permissionMapper.Map(p)).ToArray();
        }

        public UserProfileForEditionDTO Map(UserProfile source)
        {
            var permissions = this.MapNonObsoletePermissionsFrom(source.GetPermissions()).Concat(source.GetCustomPermissions().Select(this.customPermissionMapper.Map)).ToArray();
            // The catalogue is every permission from PermissionHelper.GetPermissions plus every
            // custom permission in the repository, whatever the profile already holds.
            var existingPermissions = PermissionHelper.GetPermissions().Select(p => this.permissionMapper.Map(p)).Concat(this.customPermissionRepository.FindAll().Select(this.customPermissionMapper.Map)).ToArray();

            return new UserProfileForEditionDTO
            {
                Id = source.Id,
                Name = source.Name,
                IsAdmin = source.IsAdmin,
                Permissions = permissions,
                ExistingPermissions = existingPermissions
            };
        }
    }
}
