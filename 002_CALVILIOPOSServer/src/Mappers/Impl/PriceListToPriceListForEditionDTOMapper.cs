/*
 * Builds the edit DTO of a price list. TicketType is sent as its description text, alongside the
 * descriptions for all TicketType values from EnumEx.GetDescriptions, and the price list's id and
 * name are copied.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Security;
using CALVILIO.Common.Extensions;
using CALVILIO.Common.System;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class PriceListToPriceListForEditionDTOMapper : IMapper<PriceList, PriceListForEditionDTO>
    {
        public PriceListForEditionDTO Map(PriceList source)
        {
            return new PriceListForEditionDTO
            {
                Id = source.Id,
                Name = source.Name,
                ExistingTicketTypes = EnumEx.GetDescriptions<TicketType>(),
                TicketType = source.TicketType.GetDescription()
            };
        }
    }
}
