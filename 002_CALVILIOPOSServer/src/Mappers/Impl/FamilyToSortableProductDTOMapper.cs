/*
 * Maps a catalogue family to a sortable list entry with its Id and Name. The fixed TypeName
 * "Family" marks the entry's kind.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Services;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class FamilyToSortableProductDTOMapper : IMapper<Family, SortableProductDTO>
    {
        public SortableProductDTO Map(Family source)
        {
            return new SortableProductDTO()
            {
                Id = source.Id,
                Name = source.Name,
                TypeName = "Family"
            };
        }
    }
}
