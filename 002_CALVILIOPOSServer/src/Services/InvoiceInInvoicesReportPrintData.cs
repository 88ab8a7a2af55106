/*
 * Turns an InvoiceInListDTO into a fixed print row for the invoices report: a serie-number label,
 * net and gross amounts, and localized type text. Equality and hashing cover those four values, so
 * two rows built from different DTOs with matching values compare equal and hash alike.
 */
using System;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
namespace CALVILIO.POS.Server.Services {
	public class InvoiceInInvoicesReportPrintData {
		public InvoiceInInvoicesReportPrintData(InvoiceInListDTO invoice) {
			// For Serie "A" and Number 125 this yields "A-125".
			FullSerialNumber = string.Format("{0}-{1}", invoice.Serie, invoice.Number);
			NetAmount = invoice.NetAmount;
			GrossAmount = invoice.GrossAmount;
			Type = GetTypeDescription(invoice.Type);
		}

		/// <summary>
		/// Only the two invoice types and the two refund types have a description; any other type
		/// throws, so the constructor fails for such invoices.
		/// </summary>
		private string GetTypeDescription(DocumentType type) {
			switch( type) {
				case DocumentType.BasicInvoice:
					return CALVILIO.POS.Common.Localization.Localize.Text(CALVILIO.POS.Common.Localization.Res.Doc.ESCPOS_TYPE_BASIC_INVOICE_L10);
				case DocumentType.StandardInvoice:
					return CALVILIO.POS.Common.Localization.Localize.Text(CALVILIO.POS.Common.Localization.Res.Doc.ESCPOS_TYPE_STANDARD_INVOICE_L10);
				case DocumentType.BasicRefund:
					return CALVILIO.POS.Common.Localization.Localize.Text(Doc.ESCPOS_TYPE_BASIC_REFUND_L10);
				case DocumentType.StandardRefund:
					return CALVILIO.POS.Common.Localization.Localize.Text(Doc.ESCPOS_TYPE_STANDARD_REFUND_L10);
				default:
					throw new ArgumentOutOfRangeException("type");
			}
		}

		public string FullSerialNumber { get; private set; }
		public decimal GrossAmount { get; private set; }
		public decimal NetAmount { get; private set; }
		public string Type { get; private set; }
		/// <summary>
		/// Decimals compare by numeric value, so 10.0m equals 10.00m; strings compare by content.
		/// </summary>
		public bool Equals(InvoiceInInvoicesReportPrintData other) {
			if (ReferenceEquals(null, other)) {
				return false;
			}
			if (ReferenceEquals(this, other)) {
				return true;
			}
			return Equals(other.FullSerialNumber, FullSerialNumber) && other.GrossAmount == GrossAmount && other.NetAmount == NetAmount && Equals(other.Type, Type);
		}
		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) {
				return false;
			}
			if (ReferenceEquals(this, obj)) {
				return true;
			}
			// The exact type check means an instance of a derived class never equals this one.
			if (obj.GetType() != typeof(InvoiceInInvoicesReportPrintData)) {
				return false;
			}
			return Equals((InvoiceInInvoicesReportPrintData)obj);
		}
		public override int GetHashCode() {
			// Null strings count as 0, and unchecked lets the multiplication by 397 wrap on
			// overflow instead of throwing.
			unchecked {
				int result = (FullSerialNumber != null ? FullSerialNumber.GetHashCode() : 0);
				result = (result * 397) ^ GrossAmount.GetHashCode();
				result = (result * 397) ^ NetAmount.GetHashCode();
				result = (result * 397) ^ (Type != null ? Type.GetHashCode() : 0);
				return result;
			}
		}
	}
}
