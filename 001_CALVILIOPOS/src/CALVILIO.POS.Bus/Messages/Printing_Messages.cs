/*
 * Protobuf-net request and reply pairs for printing. They cover previews and prints of tickets,
 * invoices, gift invoices, delivery notes and sales orders per POS; sample prints of ESC/POS, RDL
 * and stored templates; product and purchased-product labels sent to a printer or turned into CSV;
 * invoice e-mail options and sending; and print mode. Preview replies each wrap one
 * PrintPreviewDTO, and print replies have no fields and signal only by arriving. Tags come from
 * sorted property names, so a rename on either side changes the wire layout.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Bus.Printing.Messages
{
    /// <summary>
    /// Only a POS id is sent; the reply carries a WhenPrint value as the enum's number.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ChangePrintModeRequest : AbstractMessage
    {
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ChangePrintModeResponse : AbstractMessage
    {
        public CALVILIO.POS.Common.Restaurant.WhenPrint WhenPrint { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetDeliveryNotePreviewRequest : AbstractMessage
    {
        /// <summary>
        /// Identifies the delivery note and the POS; the reply wraps a PrintPreviewDTO.
        /// </summary>
        public int DeliveryNoteId { get; set; }
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetDeliveryNotePreviewResponse : AbstractMessage
    {
        public PrintPreviewDTO Preview { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetDocumentPreviewRequest : AbstractMessage
    {
        /// <summary>
        /// InvoiceProfile travels as the enum's number. Tags here are InvoiceProfile 1, PosId 2,
        /// TicketId 3.
        /// </summary>
        public CALVILIO.POS.Common.Documents.InvoiceProfile InvoiceProfile { get; set; }
        public int PosId { get; set; }
        public int TicketId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetEscPosSamplePrintPreviewRequest : AbstractMessage
    {
        /// <summary>
        /// Sends the whole template under edit instead of an id.
        /// GetStoredSamplePrintPreviewRequest, by contrast, names a stored template by
        /// CustomTemplateId.
        /// </summary>
        public EscPosTemplateForEditionDTO Template { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetEscPosSamplePrintPreviewResponse : AbstractMessage
    {
        public PrintPreviewDTO Preview { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetInvoiceEmailOptionsRequest : AbstractMessage
    {
        /// <summary>
        /// The reply's InvoiceEmailOptionsDTO is the same type that SendInvoiceEmailRequest posts,
        /// so the options can be sent back with changes.
        /// </summary>
        public int InvoiceId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetInvoiceEmailOptionsResponse : AbstractMessage
    {
        public InvoiceEmailOptionsDTO Options { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetInvoicePreviewRequest : AbstractMessage
    {
        public int InvoiceId { get; set; }
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetInvoicePreviewResponse : AbstractMessage
    {
        public PrintPreviewDTO Preview { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPrintInvoiceOptionsRequest : AbstractMessage
    {
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPrintInvoiceOptionsResponse : AbstractMessage
    {
        public PrintInvoiceOptionsDTO Options { get; set; }
    }

    /// <summary>
    /// Takes no input, unlike GetPrintInvoiceOptionsRequest, which is scoped by POS.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPrintLabelOptionsRequest : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetPrintLabelOptionsResponse : AbstractMessage
    {
        public PrintLabelOptionsDTO Options { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetRdlSamplePrintPreviewRequest : AbstractMessage
    {
        /// <summary>
        /// RDL counterpart of the ESC/POS sample preview: the template under edit goes in whole.
        /// </summary>
        public RdlTemplateForEditionDTO Template { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetRdlSamplePrintPreviewResponse : AbstractMessage
    {
        public PrintPreviewDTO Preview { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSalesOrderPreviewRequest : AbstractMessage
    {
        /// <summary>
        /// Same shape as the delivery-note preview: one document id and a POS id.
        /// </summary>
        public int OrderId { get; set; }
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetSalesOrderPreviewResponse : AbstractMessage
    {
        public PrintPreviewDTO Preview { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetStoredSamplePrintPreviewRequest : AbstractMessage
    {
        /// <summary>
        /// CustomTemplateId picks a stored template; zero is not written and arrives as zero.
        /// </summary>
        public int CustomTemplateId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetStoredSamplePrintPreviewResponse : AbstractMessage
    {
        public PrintPreviewDTO Preview { get; set; }
    }

    /// <summary>
    /// Preview reply for a ticket, wrapping the same PrintPreviewDTO as the other preview replies.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class GetTicketPreviewResponse : AbstractMessage
    {
        public PrintPreviewDTO Preview { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintDeliveryNoteRequest : AbstractMessage
    {
        /// <summary>
        /// Prints the note for a given POS; the empty reply only shows that the call returned.
        /// </summary>
        public int DeliveryNoteId { get; set; }
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintDeliveryNoteResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintEscPosSampleRequest : AbstractMessage
    {
        /// <summary>
        /// PrinterName goes with the template; a null name is not written and arrives as null.
        /// </summary>
        public string PrinterName { get; set; }
        public EscPosTemplateForEditionDTO Template { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintEscPosSampleResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Same fields as PrintInvoiceRequest, an invoice id and a POS id, tagged InvoiceId 1 and PosId
    /// 2.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintGiftInvoiceRequest : AbstractMessage
    {
        public int InvoiceId { get; set; }
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintGiftTicketResponse : AbstractMessage
    {
    }

    /// <summary>
    /// Names the printer and template directly instead of a POS, so the caller picks both.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintInvoiceOnPrinterRequest : AbstractMessage
    {
        public int InvoiceId { get; set; }
        public string Printer { get; set; }
        public int TemplateId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintInvoiceOnPrinterResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintInvoiceRequest : AbstractMessage
    {
        public int InvoiceId { get; set; }
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintInvoiceResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintLabelRequest : AbstractMessage
    {
        /// <summary>
        /// LabelId, Labels and Printer take tags 1 to 3 in that order, and each row carries its own
        /// Quantity.
        /// </summary>
        public int LabelId { get; set; }
        public ProductLabelDTO[] Labels { get; set; }
        public string Printer { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintLabelResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintLabelsToCsvFormatRequest : AbstractMessage
    {
        /// <summary>
        /// Same label rows as PrintLabelRequest, but without a printer or label id; the reply
        /// returns a CsvLabelsFormatDTO.
        /// </summary>
        public ProductLabelDTO[] Labels { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintLabelsToCsvFormatResponse : AbstractMessage
    {
        public CsvLabelsFormatDTO Format { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintPurchasedProductLabelRequest : AbstractMessage
    {
        /// <summary>
        /// Tags run by name: LabelId 1, Labels 2, PriceListId 3, Printer 4.
        /// PurchasedProductLabelDTO has no Price field, unlike ProductLabelDTO, so PriceListId is
        /// the only price input here.
        /// </summary>
        public int LabelId { get; set; }
        public PurchasedProductLabelDTO[] Labels { get; set; }
        public int PriceListId { get; set; }
        public string Printer { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintPurchasedProductLabelResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintPurchasedProductLabelsToCsvRequest : AbstractMessage
    {
        /// <summary>
        /// CSV variant of the purchased-product labels: it keeps PriceListId and drops the printer
        /// and label id.
        /// </summary>
        public PurchasedProductLabelDTO[] Labels { get; set; }
        public int PriceListId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintPurchasedProductLabelsToCsvResponse : AbstractMessage
    {
        public CsvLabelsFormatDTO Format { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintRdlSampleRequest : AbstractMessage
    {
        public string PrinterName { get; set; }
        public RdlTemplateForEditionDTO Template { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintRdlSampleResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintSalesOrderRequest : AbstractMessage
    {
        public int OrderId { get; set; }
        public int PosId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintSalesOrderResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintSampleLabelRequest : AbstractMessage
    {
        /// <summary>
        /// Sends one SampleLabelDTO, Epl text included, with the name of the printer to use.
        /// </summary>
        public string PrinterName { get; set; }
        public SampleLabelDTO SampleLabel { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintSampleLabelResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintStoredSampleRequest : AbstractMessage
    {
        /// <summary>
        /// Prints a stored template by id on the named printer; tags are CustomTemplateId 1 and
        /// PrinterName 2.
        /// </summary>
        public int CustomTemplateId { get; set; }
        public string PrinterName { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintStoredSampleResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintTicketRequest : AbstractMessage
    {
        /// <summary>
        /// Tags are PosId 1 and TicketId 2; zero ids are not written and arrive as zero.
        /// </summary>
        public int PosId { get; set; }
        public int TicketId { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class PrintTicketResponse : AbstractMessage
    {
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SendInvoiceEmailRequest : AbstractMessage
    {
        /// <summary>
        /// Posts the options back, chosen Template included; the reply reports the outcome in
        /// Result.
        /// </summary>
        public InvoiceEmailOptionsDTO Options { get; set; }
    }

    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class SendInvoiceEmailResponse : AbstractMessage
    {
        /// <summary>
        /// Result is created here, so a new response never has a null Result. Protobuf-net runs
        /// this constructor before reading, so a reply without a Result field still yields one
        /// whose Error is null.
        /// </summary>
        public SendInvoiceEmailResponse()
        {
            Result = new SendInvoiceEmailResultDTO();
        }

        public SendInvoiceEmailResultDTO Result { get; set; }
    }
}
