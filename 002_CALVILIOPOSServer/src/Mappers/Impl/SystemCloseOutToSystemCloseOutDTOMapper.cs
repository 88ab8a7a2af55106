using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Accounting;

namespace CALVILIO.POS.Server.Mappers.Impl
{
 /// <summary>
/// Maps from SystemCloseOut to SystemCloseOutDTO.
/// </summary>
public class SystemCloseOutToSystemCloseOutDTOMapper :
    IMapper<SystemCloseOut, SystemCloseOutDTO>
    {
    /// <summary>
    /// Maps from SystemCloseOut to SystemCloseOutDTO.
    /// </summary>
    /// <param name="source">The source object.</param>
    /// <returns>A new instance of SystemCloseOutDTO.</returns>
    public SystemCloseOutDTO Map(SystemCloseOut source)
        {
        var dto = new SystemCloseOutDTO
            {
            Number = source.Number,
            BusinessDay = source.BusinessDay,
            GrossAmount = source.TotalGrossAmount,
            NetAmount = source.TotalNetAmount,
            TaxAmount = source.TotalTaxAmount + source.TotalSurchargeAmount,
            ReportPreview = new PrintPreviewDTO
                {
                EscPosNumberOfColumns = 42,
                EscPosPreview = source.Preview
                }
            };

        return dto;
        }
    }
}
