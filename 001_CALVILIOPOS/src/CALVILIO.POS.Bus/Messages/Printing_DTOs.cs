/*
 * Printing data shared over protobuf-net: CSV label output as a header plus lines, invoice e-mail
 * options with the chosen and available templates, print previews, and the product,
 * purchased-product and sample label rows sent to label printers. Tags follow property names, not
 * declaration order. In ProductLabelDTO, for example, Barcode is 1 and Size is 8, even though
 * ProductId is declared first.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Bus.Printing.DTOs
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class CsvLabelsFormatDTO
    {
        public string Header { get; set; }
        public string[] Lines { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class InvoiceEmailOptionsDTO
    {
        public string Body { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Template and ExistingTemplates share one type, so the chosen template can travel
        /// alongside the list it came from.
        /// </summary>
        public CALVILIO.POS.Bus.SystemManagement.DTOs.PrintTemplateInListDTO[] ExistingTemplates { get; set; }
        public int InvoiceId { get; set; }
        public string Subject { get; set; }
        public CALVILIO.POS.Bus.SystemManagement.DTOs.PrintTemplateInListDTO Template { get; set; }
    }

    // Outcome of sending an invoice by e-mail: Error holds the failure text, null when it was sent.
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SendInvoiceEmailResultDTO
    {
        public string Error { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintPreviewDTO
    {
        /// <summary>
        /// EscPosPreview goes with its column count, while RdlBase64Images holds images as base64
        /// strings. TemplateType travels as the enum's number.
        /// </summary>
        public int EscPosNumberOfColumns { get; set; }
        public string EscPosPreview { get; set; }
        public string[] RdlBase64Images { get; set; }
        public CALVILIO.POS.Common.Printing.PrintTemplateType TemplateType { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ProductLabelDTO
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public decimal? Price { get; set; }
        public string Barcode { get; set; }
        public string Size { get; set; }
        public string Color { get; set; }
        public string LotNumber { get; set; }
        public int Quantity { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PurchasedProductLabelDTO
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string Barcode { get; set; }
        public string Size { get; set; }
        public string Color { get; set; }
        public string LotNumber { get; set; }
        public DateTime? PackingDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
        /// <summary>
        /// SerialNumbers is separate from Quantity; nothing here makes its length match Quantity.
        /// </summary>
        public string[] SerialNumbers { get; set; }
        public int Quantity { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SampleLabelDTO
    {
        public string Epl { get; set; }
        public string ProductName { get; set; }
        public decimal? Price { get; set; }
        public string Barcode { get; set; }
    }
}
