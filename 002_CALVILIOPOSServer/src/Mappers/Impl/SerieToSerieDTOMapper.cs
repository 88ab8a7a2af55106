/*
 * Copies a series' name, last number used and document type into a SerieDTO. Nothing is computed
 * or checked along the way.
 */
using CALVILIO.POS.Bus.Sales.Restaurant.DTOs;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class SerieToSerieDTOMapper : IMapper<Serie, SerieDTO>
    {
        public SerieDTO Map(Serie source)
        {
            return new SerieDTO
                       {
                           Name = source.Name,
                           LastNumber = source.LastNumber,
                           DocumentType = source.DocumentType
                       };
        }
    }
}
