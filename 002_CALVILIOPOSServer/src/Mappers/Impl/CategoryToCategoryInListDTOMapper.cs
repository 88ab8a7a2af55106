/*
 * Maps a catalogue Category to its list DTO by copying only Id and Name.
 */
using System.Runtime.Remoting.Messaging;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Server.IntegrationServices;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class CategoryToCategoryInListDTOMapper : IMapper<Category, CategoryInListDTO>
    {

        public CategoryInListDTO Map(Category source)
        {
            // No other category data reaches the list entry. A null source throws on the first
            // property read.
            return new CategoryInListDTO
            {
                Id = source.Id,
                Name = source.Name,
            };

        }

    }
}
