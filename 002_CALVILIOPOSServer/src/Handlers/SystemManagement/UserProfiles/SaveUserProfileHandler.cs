/*
 * Applies an edition DTO to a custom user profile, saves it, and writes an audit event.
 * GetUserProfile creates a new CustomProfile for id 0 or loads the stored profile, and requires
 * that it be a CustomProfile. It then trims the name and replaces both permission sets. The single
 * DTO permission list feeds both sets: built-in Permission values and CustomPermission entities
 * are each kept when their id appears in it.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Security;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Security;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using System.Collections.Generic;
using System.Linq;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.UserProfiles
{
    public class SaveUserProfileHandler : AutoCommitMessageHandler<SaveUserProfileRequest>
    {
        private readonly IUserProfileRepository repository;
        private readonly IAuditEventDAO auditory;
        private readonly ICustomPermissionRepository customPermissionRepository;

        public SaveUserProfileHandler(IUserProfileRepository repository, IAuditEventDAO auditory, ICustomPermissionRepository customPermissionRepository)
        {
            this.repository = repository;
            this.auditory = auditory;
            this.customPermissionRepository = customPermissionRepository;
        }

        protected override AbstractMessage Process(SaveUserProfileRequest request)
        {
            // The profile is saved before the audit entry is built, so the audit text and details
            // describe the values just stored.
            UserProfile profile = GetUserProfile(request.Data);
            repository.Save(profile);

            auditory.Register(Audit
                .Event(AuditEventType.UserProfileSave, request)
                .Text(Res.Msg.MSG_USER_PROFILE_SAVED, Audit.String(profile))
                .Details(Audit.Details(profile)));

            return new SaveUserProfileResponse();
        }

        private UserProfile GetUserProfile(UserProfileForEditionDTO dto)
        {
            // The as cast turns any stored profile that is not a CustomProfile into null. The
            // check below then rejects it together with a failed lookup.
            CustomProfile profile = (dto.Id == 0) ? new CustomProfile() : repository.FindById(dto.Id) as CustomProfile;
            CALVILIO.Common.DBC.Check.Require(profile != null, "Se ha intentado guardar un UserProfile que no existe o que es el AdminProfile");

            // The name is trimmed, matching ValidateUserProfileHandler, which also compares
            // trimmed names.
            profile.Name = dto.Name.Trim();
            profile.SetPermissions(GetPermissions(dto));
            profile.SetCustomPermissions(GetCustomPermissions(dto));

            return profile;
        }

        private IEnumerable<CustomPermission> GetCustomPermissions(UserProfileForEditionDTO dto)
        {
            // Keeps each custom permission whose Id appears in the DTO list. For example, with DTO
            // ids {3, 42}, a custom permission with Id 42 is kept. The same ids are also tested
            // against the enum values in GetPermissions.
            var customPermissions = customPermissionRepository.FindAll().Where(p => dto.Permissions.Any(x => x.Id == p.Id));
            return customPermissions.ToArray();
        }
        
        private static IEnumerable<Permission> GetPermissions(UserProfileForEditionDTO dto)
        {
            // Each Permission value is compared by its int value, so DTO ids {3} keep only the
            // value numbered 3. ToArray fixes the selection before SetPermissions receives it.
            IEnumerable<Permission> permissions = PermissionHelper.GetPermissions().Where(p => dto.Permissions.Any(x => x.Id == (int)p));
            return permissions.ToArray();
        }
    }
}
