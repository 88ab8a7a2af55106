/*
 * Converts one scale key into its DTO. The table, row and column position are copied, and the
 * assigned product is reduced through the injected product-for-key mapper.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.ScaleSystem;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ScaleKeyToScaleKeyDTOMapper : IMapper<ScaleKey, ScaleKeyDTO>
    {
        private readonly IMapper<Product, ProductForKeyDTO> mapper;

        public ScaleKeyToScaleKeyDTOMapper(IMapper<Product, ProductForKeyDTO> mapper)
        {
            this.mapper = mapper;
        }

        #region IMapper<ScaleKey,ScaleKeyDTO> Members

        public ScaleKeyDTO Map(ScaleKey source)
        {
            return new ScaleKeyDTO()
            {
                Column = source.Column,
                Product = mapper.Map(source.Product),
                Row = source.Row,
                Table = source.Table
            };
        }

        #endregion
    }
}
