/*
 * Maps a ColorDTO to a new Color built from its name and value. It then writes the DTO's id into
 * the entity through reflection.
 */
using System;
using CALVILIO.Common.DBC;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ColorDTOToColorMapper : IMapper<ColorDTO, Color>
    {
        /// <summary>
        /// Walks from the runtime type up through each base type. At each level it sets the first
        /// match: a non-public instance field "id", or failing that a non-public instance property
        /// "Id". The upward walk is needed because reflection on a derived type does not return
        /// private fields declared on its bases. A public Id property is never matched. If no level
        /// has either member, ArgumentException is thrown.
        /// </summary>
        private static T SetId<T>(T entity, int value) where T : class
        {
            Check.Require(entity != null, "La entidad con ID no puede ser null.");

            for (var type = entity.GetType(); type != null; type = type.BaseType)
            {
                var field =  type.GetField("id", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetField);
                if (field != null)
                {
                    field.SetValue(entity, value);
                    return entity;
                }

                var prop = type.GetProperty("Id", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetProperty);
                if (prop != null)
                {
                    prop.SetValue(entity, value, null);
                    return entity;
                }           
            }

            // Si llega hasta aca es porque no tiene la propiedad / campo deseado.
            throw new ArgumentException("El tipo {0} no tiene un field llamado id".F(entity.GetType().Name));
        }

        public Color Map(ColorDTO source)
        {
            // The id is applied after construction. For example, a DTO with Id 7 yields a Color
            // whose id is 7.
            return SetId(new Color(source.Name, source.Value), source.Id);                   
        }
        
    }
}
