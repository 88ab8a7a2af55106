namespace CALVILIO.POS.Common.Documents
{
    public static class DocumentTypeExtensions
    {
        /// <summary>Whether documents of this type give money back (credit notes and refunds).</summary>
        public static bool IsRefund(this DocumentType type)
        {
            return type == DocumentType.CreditNote || type == DocumentType.CreditNoteOriginal || type == DocumentType.RefundInvoice
                || type == DocumentType.BasicRefund || type == DocumentType.StandardRefund;
        }
    }
}
