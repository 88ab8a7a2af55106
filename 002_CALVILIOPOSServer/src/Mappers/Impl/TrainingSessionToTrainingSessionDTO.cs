/*
 * Summarizes a training session for display: its open and close dates, business day, point-of-sale
 * name, totals summed from payment amounts and document quantities, and a print preview.
 */
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Accounting;
using System.Linq;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class TrainingSessionToTrainingSessionDTO : IMapper<TrainingSession, TrainingSessionDTO>
    {
        public TrainingSessionDTO Map(TrainingSession source)
        {
            return new TrainingSessionDTO()
            {
                BusinessDay = source.BusinessDay,
                CloseDate = source.CloseDate,
                TotalPayments = source.Payments.Sum(x => x.Amount),
                TotalDocuments = source.Documents.Sum(x => x.Quantity),
                OpenDate = source.OpenDate,
                Id = source.Id,
                PosName = source.Pos.Name,
                Preview = new PrintPreviewDTO() { EscPosNumberOfColumns = 42, EscPosPreview = source.Preview }
            };
        }
    }
}
