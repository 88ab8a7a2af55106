/*
 * Models who may do what at a till. Each profile holds a list of built-in Permission values and a
 * list of named CustomPermission entities, and a NamedDiscount carries one CustomPermission of its
 * own. An administrator profile fills its built-in permissions from PermissionHelper when it is
 * constructed and reports IsAdmin true. A custom profile starts empty, reports false, and has its
 * lists replaced wholesale, with duplicates dropped. HasPermission looks only at the built-in
 * list, so custom permissions are read through GetCustomPermissions.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Common.Security;

namespace CALVILIO.POS.Domain.Security
{
    public enum CustomPermissionApplicationType
    {
        /// <summary>
        /// This is the only application type and also the enum's default value, so a
        /// CustomPermission built without one applies to tickets.
        /// </summary>
        Ticket = 0
    }

    public class CustomPermission : Entity<CustomPermission>
    {
        public CustomPermission()
        {
        }

        public CustomPermission(string name, CustomPermissionApplicationType applicationType)
        {
            Name = name;
            ApplicationType = applicationType;
        }

        public virtual string Name { get; set; }
        public virtual CustomPermissionApplicationType ApplicationType { get; set; }
    }

    public abstract class UserProfile : Entity<UserProfile>
    {
        /// <summary>
        /// Shared by both profile kinds; GetPermissions and GetCustomPermissions return these lists
        /// themselves, not copies.
        /// </summary>
        protected IList<Permission> permissions = new List<Permission>();
        protected IList<CustomPermission> customPermissions = new List<CustomPermission>();

        public virtual string Name { get; set; }
        public abstract bool IsAdmin { get; }

        public virtual IEnumerable<Permission> GetPermissions()
        {
            return permissions;
        }

        public virtual IEnumerable<CustomPermission> GetCustomPermissions()
        {
            return customPermissions;
        }

        /// <summary>
        /// Uses Contains on the built-in list, so a match follows Permission's equality; custom
        /// permissions are never consulted here.
        /// </summary>
        public virtual bool HasPermission(Permission permission)
        {
            return permissions.Contains(permission);
        }
    }

    // The administrator holds every permission; its custom permissions are filled after loading.
    public class AdminProfile : UserProfile
    {
        public AdminProfile()
        {
            // Runs for both constructors, because the named one chains to this one, so every
            // AdminProfile starts with whatever PermissionHelper.GetPermissions returns.
            foreach (var permission in PermissionHelper.GetPermissions())
                permissions.Add(permission);
        }

        public AdminProfile(string name)
            : this()
        {
            Name = name;
        }

        public override bool IsAdmin
        {
            get { return true; }
        }

        /// <summary>
        /// Replaces the list with the given items in their order; unlike CustomProfile, this keeps
        /// duplicates.
        /// </summary>
        public virtual void SetCustomPermissions(IEnumerable<CustomPermission> all)
        {
            customPermissions.Clear();
            foreach (var permission in all)
                customPermissions.Add(permission);
        }
    }

    public class CustomProfile : UserProfile
    {
        public CustomProfile()
        {
        }

        public CustomProfile(string name)
        {
            Name = name;
        }

        public override bool IsAdmin
        {
            get { return false; }
        }

        public virtual void SetPermissions(IEnumerable<Permission> newPermissions)
        {
            permissions.Clear();
            // Distinct is lazy and runs only after Clear, so passing this profile's own list from
            // GetPermissions leaves it empty. A separate sequence such as [A, B, A] becomes [A,
            // B].
            foreach (var permission in newPermissions.Distinct())
                permissions.Add(permission);
        }

        public virtual void RemoveCustomPermission(CustomPermission permission)
        {
            // List.Remove drops only the first equal item and ignores one that is absent.
            customPermissions.Remove(permission);
        }

        public virtual void SetCustomPermissions(IEnumerable<CustomPermission> newPermissions)
        {
            customPermissions.Clear();
            // Works the same way as SetPermissions: the list is cleared first, then refilled
            // without duplicates.
            foreach (var permission in newPermissions.Distinct())
                customPermissions.Add(permission);
        }
    }

    public class NamedDiscount : Entity<NamedDiscount>, IStylable
    {
        // The discount of a ticket line that has none: id 0 and an empty code.
        public static readonly NamedDiscount Null = new NamedDiscount { Code = string.Empty, Name = string.Empty };

        protected NamedDiscount()
        {
        }

        public NamedDiscount(string name, string code, decimal rate, CustomPermission permission, NamedDiscountType type)
        {
            Code = code;
            Name = name;
            Rate = rate;
            Permission = permission;
            Type = type;
            // Only this constructor sets a Style, and it builds it from the name; the protected
            // constructor and Null leave Style unset.
            Style = new Style(name);
        }

        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
        public virtual decimal Rate { get; set; }
        public virtual CustomPermission Permission { get; set; }
        public virtual NamedDiscountType Type { get; set; }
        public virtual Style Style { get; set; }
    }
}
