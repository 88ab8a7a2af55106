/*
 * Turns a stored point-of-sale close-out into a display DTO. Amounts, dates, incident data and the
 * business day are copied, while the opener, closer and point of sale are reduced to their names.
 * The stored balance report preview is wrapped in a PrintPreviewDTO.
 */
namespace CALVILIO.POS.Server.Mappers.Impl
{
    using Bus.Printing.DTOs;
    using Bus.SystemManagement.DTOs;
    using Domain.Accounting;

    public class PosCloseOutToPosCloseOutDTOMapper : IMapper<PosCloseOut, PosCloseOutDTO>
    {
        public PosCloseOutDTO Map(PosCloseOut source)
        {
            // EscPosNumberOfColumns is set to 42 here instead of being read from the close-out, so
            // every preview uses that value. CloserUser, OpenerUser and Pos are dereferenced, so
            // if any of them is null the call throws a NullReferenceException.
            return new PosCloseOutDTO
                       {
                           ActualEndAmount = source.ActualEndAmount,
                           BalanceReportPreview = new PrintPreviewDTO
                                 {
                                     EscPosNumberOfColumns = 42,
                                     EscPosPreview = source.BalanceReportPreview
                                 },
                           BusinessDay = source.BusinessDay,
                           CloseDate = source.CloseDate,
                           CloserUser = source.CloserUser.Name,
                           DiscrepancyAmount = source.DiscrepancyAmount,
                           ExpectedEndAmount = source.ExpectedEndAmount,
                           HasIncident = source.HasIncident,
                           Id = source.Id,
                           Incident = source.Incident,
                           InitialAmount = source.InitialAmount,
                           OpenDate = source.OpenDate,
                           OpenerUser = source.OpenerUser.Name,
                           Pos = source.Pos.Name,
                       };
        }
    }
}
