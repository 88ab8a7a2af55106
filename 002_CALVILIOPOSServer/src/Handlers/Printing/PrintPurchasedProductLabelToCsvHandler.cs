/*
 * Turns a request of purchased product labels into CSV text. It looks up the price list named by
 * the request, asks the label factory for print data for every requested label, registers an audit
 * event listing the product names, and returns the formatter's header plus one formatted line per
 * print data item. Because the factory results are flattened, one requested label can yield zero,
 * one or several CSV lines, so the line count need not match the number of requested labels.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class PrintPurchasedProductLabelToCsvHandler : AutoCommitMessageHandler<PrintPurchasedProductLabelsToCsvRequest>
    {
        private readonly ILabelPrintDataFactory factory;
        private readonly IPriceListRepository priceListRepository;
        private readonly IAuditEventDAO auditory;
        private readonly ILabelToCsvFormatter formatter;

        public PrintPurchasedProductLabelToCsvHandler(
            ILabelPrintDataFactory factory, IPriceListRepository priceListRepository,
            IAuditEventDAO auditory, ILabelToCsvFormatter formatter)
        {
            this.factory = factory;
            this.auditory = auditory;
            this.formatter = formatter;
            this.priceListRepository = priceListRepository;
        }

        protected override AbstractMessage Process(PrintPurchasedProductLabelsToCsvRequest request)
        {
            // The same price list is passed to the factory for every label, so all lines in one
            // response are priced from one list.
            var priceList = priceListRepository.FindById(request.PriceListId);
            var labels = this.CreateLabels(request.Labels, priceList);

            // The details join the product names with commas. For example, labels for "Bread" and
            // "Milk" give "Bread,Milk"; an empty label list gives an empty string and an empty
            // Lines array.
            this.auditory.Register(
                Audit.Event(CALVILIO.POS.Bus.Security.DTOs.
                 AuditEventType.PrintProductLabel, request).Text(CALVILIO.POS.Common.Localization.Res.Msg.MSG_CSV_PURCHASED_PRODUCT_LABELS_PRINTED)
                     .Details(CALVILIO.POS.Common.Localization.Res.Msg.MSG_CSV_PURCHASED_PRODUCTS_PRINTED, string.Join(",", request.Labels.Select(x=>x.ProductName).ToArray())));
            // The header comes from the formatter even when no lines were produced.
            return new PrintPurchasedProductLabelsToCsvResponse
            {
                Format = new CsvLabelsFormatDTO
                {
                    Header = this.formatter.GetFormattedCsvHeader(),
                    Lines = labels.Select(x=> this.formatter.GetFormattedCsvLine(x)).ToArray()
                }
            };
        }

        /// <summary>
        /// ToList runs the factory for every label here, before the audit event is registered,
        /// rather than later when the lines are projected into the response.
        /// </summary>
        private System.Collections.Generic.IEnumerable<LabelPrintData> CreateLabels(System.Collections.Generic.IEnumerable<PurchasedProductLabelDTO> labels, CALVILIO.POS.Domain.Restaurant.PriceList priceList)
        {
            return labels
                .SelectMany(label=> this.factory.CreateFromPurchasedProductLabel(label, priceList)).ToList();
        }
    }
}
