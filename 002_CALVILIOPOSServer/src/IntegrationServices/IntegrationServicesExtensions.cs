using System.Linq;
using System.Reflection;
using CALVILIO.POS.Common;
using CALVILIO.Common.DBC;

namespace CALVILIO.POS.Server.IntegrationServices
{
    public static class IntegrationServicesExtensions
    {
        /// <summary>
        /// Allows an entity's id to be set from outside the system. Only
        /// in the case of domain creation from XML, that domain entities 
        /// rely on the data they receive instead of setting their own 
        /// identifier.
        /// </summary>
        public static T SetIdFromIntegrationServices<T>(this T entity, int value)
            where T : Entity<T>
        {
            // Reflection on the private "id" field declared on Entity<T>. Renaming that field
            // breaks this at runtime, and the assert below is what catches it.
            var field = typeof(Entity<T>).GetField("id",
                                       BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);

            Check.Assert(field != null);

            // Overwrites any id the entity already has, with no check.
            field.SetValue(entity, value);

            return entity;
        }
    }
}
