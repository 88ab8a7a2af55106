using System;
using System.Collections.Generic;
using System.Linq;

namespace CALVILIO.POS.Common.Security
{
    /// <summary>
    /// The built-in permissions of a user profile, kept by number (PermissionDTO.Id). The first commit
    /// names none of them; custom permissions (named discounts) are entities of the domain.
    /// </summary>
    public enum Permission
    {
    }

    public static class PermissionHelper
    {
        public const string POS_APPLICATION = "POS";

        public static IEnumerable<Permission> GetPermissions()
        {
            return global::System.Enum.GetValues(typeof(Permission)).Cast<Permission>().ToArray();
        }

        /// <summary>Every permission still in use.</summary>
        public static IEnumerable<Permission> GetPowerUserPermissions()
        {
            return GetPermissions().Where(p => !IsObsolete(p)).ToArray();
        }

        public static IEnumerable<Permission> GetRegularUserPermissions()
        {
            return GetPowerUserPermissions();
        }

        /// <summary>The application in which a permission applies.</summary>
        public static string GetApplication(Permission permission)
        {
            return POS_APPLICATION;
        }

        /// <summary>A permission marked [Obsolete] is kept for stored profiles but no longer offered.</summary>
        public static bool IsObsolete(Permission permission)
        {
            var field = typeof(Permission).GetField(permission.ToString());
            return field != null && field.IsDefined(typeof(ObsoleteAttribute), false);
        }
    }
}
