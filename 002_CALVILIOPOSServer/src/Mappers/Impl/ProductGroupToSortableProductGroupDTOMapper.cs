/*
 * Maps any product group to a sortable list entry carrying its id, name and concrete type name.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.Stack;

namespace CALVILIO.POS.Server.Mappers.Impl {

    public class ProductGroupToSortableProductGroupDTOMapper
        : IMapper<IProductGroup, SortableProductGroupDTO> {

        public SortableProductGroupDTO Map(IProductGroup source) {

            // TypeName is the runtime class name from GetType, not the interface name, so entries
            // of different IProductGroup implementations can be told apart.
            return new SortableProductGroupDTO {
                Id = source.Id,
                Name = source.Name,
                TypeName = source.GetType().Name
            };
        }

    }

}
