/*
 * Maps a document payment to a DTO whose Amount is net of change. For example, 50 paid with 12.5
 * change gives 37.5. Method carries the payment method's name.
 */
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Domain.Documents;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class DocumentPaymentToDocumentPaymentDTOMapper : IMapper<DocumentPayment, DocumentPaymentDTO>
    {
        public DocumentPaymentDTO Map(DocumentPayment source)
        {
            return new DocumentPaymentDTO
            {
                Date = source.Date,
                ExtraInformation = source.ExtraInformation,
                Method = source.Method.Name,
                Amount = source.PaidAmount - source.ChangeAmount
            };
        }        
    }
}
