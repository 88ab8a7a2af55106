/*
 * Flattens any IProductGroup implementation into a ProductGroupDTO with only its id, name and
 * type, so callers need not know the concrete group class.
 */
namespace CALVILIO.POS.Server.Mappers.Impl
{
    using Bus.SystemManagement.DTOs;
    using Domain.Catalogue;

    public class IProductGroupToProductGroupMapper : IMapper<IProductGroup, ProductGroupDTO>
    {
        public ProductGroupDTO Map(IProductGroup source)
        {
            return new ProductGroupDTO
                       {
                           Id = source.Id,
                           Name = source.Name,
                           Type = source.Type
                       };
        }
    }
}
