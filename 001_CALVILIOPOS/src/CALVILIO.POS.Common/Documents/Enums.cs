/*
 * Enumerations for sales documents: their type, what an exported invoice was made from, and an
 * invoice profile. Every member is given an explicit number.
 */
namespace CALVILIO.POS.Common.Documents
{
    /// <summary>
    /// DocumentTypeExtensions.IsRefund counts CreditNote, CreditNoteOriginal, RefundInvoice,
    /// BasicRefund and StandardRefund as refunds.
    /// </summary>
    public enum DocumentType
    {
        Ticket = 0,
        TicketShortened = 1,
        Invoice = 2,
        InvoiceOriginal = 3,
        CreditNote = 4,
        CreditNoteOriginal = 5,
        RefundInvoice = 6,
        BasicInvoice = 7,
        BasicRefund = 8,
        StandardInvoice = 9,
        StandardRefund = 10,
        DeliveryNote = 11,
        SalesOrder = 12
    }

    /// <summary>What an exported invoice was made from.</summary>
    public enum InvoiceContentType
    {
        Ticket = 0,
        DeliveryNote = 1
    }

    public enum InvoiceProfile
    {
        None = 0,
        General = 1,
        Invoice = 2,
        Checkin = 3
    }
}
