/*
 * Copies a Size's id and name into a new SizeDTO, the opposite direction to SizeDTOToSizeMapper.
 */
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class SizeToSizeDTOMapper : IMapper<Size, SizeDTO>
    {
        #region IMapper<Size,SizeDTO> Members

        public SizeDTO Map(Size source)
        {
            return new SizeDTO()
                       {
                           Id = source.Id,
                           Name = source.Name
                       };
        }

        #endregion
    }
}
