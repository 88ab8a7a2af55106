/*
 * Rebuilds a domain Size from a SizeDTO. Size is constructed from the name alone, so the id is
 * written afterwards by reflection. SetId searches the runtime type and then each base type for a
 * non-public instance field named id, then a non-public instance property named Id, and sets the
 * first match it finds.
 */
using System;
using System.Reflection;
using CALVILIO.Common.DBC;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Bus.Common.DTOs;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class SizeDTOToSizeMapper : IMapper<SizeDTO, Size>
    {
        /// <summary>
        /// Returns the same instance so it can wrap the constructor call. It throws
        /// ArgumentException when no matching member exists anywhere in the hierarchy.
        /// </summary>
        private static T SetId<T>(T entity, Int32 value) where T : class
        {
            Check.Require(entity != null, "La entidad con ID no puede ser null.");

            // Walking up BaseType is needed because GetField on a derived type does not return a
            // private field declared in a base class.
            for (var type = entity.GetType(); type != null; type = type.BaseType) {
                // At each level the field is tried before the property.
                var field = type.GetField("id", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
                if (field != null) {
                    field.SetValue(entity, value);
                    return entity;
                }
                // Without BindingFlags.Public, a public Id property is not matched, so only a
                // non-public one is set.
                var property = type.GetProperty("Id", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty);
                if (property != null) {
                    property.SetValue(entity, value, null);
                    return entity;
                }
            }

            throw new ArgumentException("El tipo {0} no tiene un field llamado id".F(entity.GetType().Name));
        }

        public Size Map(SizeDTO source)
        {
            // For example, a SizeDTO with Id 7 and Name "M" becomes new Size("M") with its id then
            // set to 7.
            return SetId(new Size(source.Name), source.Id);
        }
    }
}
