/*
 * Prints EPL labels for purchased products, priced from a chosen price list. The EPL template and
 * the price list are loaded by id. The factory turns each purchased-product label into however
 * many print-data items it returns for that price list, and a thread-pool work item sends all of
 * them to the named printer. An audit event naming the products is registered right away, so
 * neither the event nor the empty response waits for printing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CALVILIO.POS.Bus.Printing.DTOs;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain.Printing.Labels;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Common.Extensions;
using Castle.Core;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class PrintPurchasedProductLabelHandler : AutoCommitMessageHandler<PrintPurchasedProductLabelRequest>
    {
        private readonly ILabelPrintDataFactory factory;
        private readonly IEplLabelRepository eplRepository;
        private readonly IPriceListRepository priceListRepository;
        private readonly IProductRepository productRepository;
        private readonly ILabelPrintEngine printerEngine;
        private readonly IAuditEventDAO auditory;
        private readonly ILotRepository lotRepository;

        public PrintPurchasedProductLabelHandler(ILabelPrintDataFactory factory, IEplLabelRepository eplRepository, IPriceListRepository priceListRepository,
                                                 IProductRepository productRepository, ILabelPrintEngine printerEngine, IAuditEventDAO auditory, ILotRepository lotRepository)
        {
            this.factory = factory;
            this.lotRepository = lotRepository;
            this.auditory = auditory;
            this.printerEngine = printerEngine;
            this.productRepository = productRepository;
            this.priceListRepository = priceListRepository;
            this.eplRepository = eplRepository;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(PrintPurchasedProductLabelRequest request)
        {
            EplLabel eplLabel = eplRepository.FindById(request.LabelId);
            PriceList priceList = priceListRepository.FindById(request.PriceListId);

            // This handler doesn't loop over a copy count. CreateFromPurchasedProductLabel decides
            // how many items each label produces.
            var labelsToPrint = CreateLabels(request.Labels, priceList);
            // The labels are already built, so only the printing runs on the worker thread.
            // eplLabel.EplContent is read when the work item runs.
            ThreadPool.QueueUserWorkItem(x => PrintLabels(labelsToPrint, request.Printer, eplLabel.EplContent));

            // The audit text is fixed, and the product names go into the details, joined by commas
            // with no spaces.
            auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.PrintedEplLabel, request)
                                  .Text(Msg.MSG_EPL_PURCHASED_PRODUCT_LABELS_PRINTED)
                                  .Details(Msg.MSG_EPL_PURCHASED_PRODUCTS_PRINTED,
                                           string.Join(",", request.Labels.Select(x => x.ProductName).ToArray()))
                );

            return new PrintPurchasedProductLabelResponse();
        }

        /// <summary>
        /// ToList runs the SelectMany now, so the factory and the price list are used on the
        /// request thread rather than lazily on the worker.
        /// </summary>
        private IEnumerable<LabelPrintData> CreateLabels(IEnumerable<PurchasedProductLabelDTO> labels, PriceList priceList)
        {
            return labels.SelectMany(label => factory.CreateFromPurchasedProductLabel(label, priceList)).ToList();
        }

        private IEnumerable<LabelPrintData> PrintLabels(IEnumerable<LabelPrintData> labelsToPrint, string printer, string eplContent)
        {
            return labelsToPrint.Each(data => printerEngine.Print(printer, data, eplContent));
        }
    }
}
