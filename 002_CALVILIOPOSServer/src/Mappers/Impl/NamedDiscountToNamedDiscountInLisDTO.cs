/*
 * Maps a named discount to a list row. Percentage is Rate times 100, so 0.2 becomes 20, and Id,
 * Name and Type are copied.
 */
using System;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Restaurant;
using CALVILIO.POS.Domain.Security;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class NamedDiscountToNamedDiscountInLisDTO : IMapper<NamedDiscount, NamedDiscountInListDTO>
    {
        public NamedDiscountInListDTO Map(NamedDiscount source)
        {
            return new NamedDiscountInListDTO
            {
                Id = source.Id,
                Name = source.Name,
                Percentage = source.Rate * 100,
                Type = source.Type
            };           
        }        
    }
}
