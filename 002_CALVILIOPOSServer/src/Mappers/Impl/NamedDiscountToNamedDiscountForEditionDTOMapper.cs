/*
 * Builds the edit DTO of a named discount. Rate is stored as a fraction and shown as a percentage,
 * so 0.15 becomes 15. ExistingTypes lists every value of the NamedDiscountType enum, and the style
 * goes through the injected style mapper.
 */
using System;
using System.Linq;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Security;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class NamedDiscountToNamedDiscountForEditionDTOMapper : IMapper<NamedDiscount, NamedDiscountForEditionDTO>
    {
        private readonly IMapper<Style, StyleForEditionDTO> styleMapper;
        public NamedDiscountToNamedDiscountForEditionDTOMapper(IMapper<Style, StyleForEditionDTO> styleMapper)
        {
            this.styleMapper = styleMapper;
        }

        public NamedDiscountForEditionDTO Map(NamedDiscount source)
        {
            return new NamedDiscountForEditionDTO
            {
                ExistingTypes = Enum.GetValues(typeof (NamedDiscountType)).Cast<NamedDiscountType>().ToArray(),
                Id = source.Id,
                Name = source.Name,
                Percentage = source.Rate * 100,
                Type = source.Type,
                Code = source.Code,
                Style = this.styleMapper.Map(source.Style)
            };
        }
    }
}
