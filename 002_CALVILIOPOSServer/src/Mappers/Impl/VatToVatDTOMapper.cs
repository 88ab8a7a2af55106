/*
 * Copies a VAT rate's id, enabled flag, name, VAT percentage and surcharge percentage into a new
 * VatDTO with no conversion.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Accounting;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class VatToVatDTOMapper : IMapper<Vat, VatDTO>
    {
        public VatDTO Map(Vat source)
        {
            return new VatDTO
                {
                    Id = source.Id,
                    Enabled = source.Enabled,
                    Name = source.Name,
                    VatPercentage = source.VatPercentage,
                    SurchargePercentage = source.SurchargePercentage
                };
        }
    }
}
