/*
 * Turns lines read from a purchase file into editable incoming delivery note lines. For each file
 * line it finds a purchasable product by barcode or id. When the modules in the server settings
 * allow it, it resolves size and color and then a lot or serial numbers, and it copies the price
 * and quantity from the file. Lines with no matching product, or whose size and color cannot be
 * resolved, are skipped, so the result can be shorter than the input. The settings are loaded once
 * per request and apply to every line.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Warehouse.IncomingDeliveryNotes
{
    public class ImportIncomingDeliveryNoteHandler : AutoCommitMessageHandler<ImportIncomingDeliveryNoteRequest>
    {
        private readonly IProductRepository repository;
        private readonly ILotRepository lotRepository;
        /// <summary>
        /// Source of the module switches (sizing and colors, traceability) that decide which
        /// attributes an imported line gets.
        /// </summary>
        private readonly IObjectPersister<ServerSettings> serverSettingsStore;

        public ImportIncomingDeliveryNoteHandler(IProductRepository repository, ILotRepository lotRepository, IObjectPersister<ServerSettings> serverSettingsStore)
        {
            this.repository = repository;
            this.lotRepository = lotRepository;
            this.serverSettingsStore = serverSettingsStore;
        }

        protected override AbstractMessage Process(ImportIncomingDeliveryNoteRequest request)
        {
            return new ImportIncomingDeliveryNoteResponse { Lines = GetLines(request.PurchaseLines) };
        }

        private IncomingDeliveryNoteLineForEditionDTO[] GetLines(IEnumerable<PurchaseLineInFileDTO> fileLines)
        {
            // Loaded once before the loop, so every line is judged by the same settings.
            var settings = serverSettingsStore.Load();

            // The purchasable products are fetched once and then searched per line with
            // FindByBarcodeOrId.
            var products = repository.FindForPurchase();
            var result = new List<IncomingDeliveryNoteLineForEditionDTO>();
            foreach (PurchaseLineInFileDTO fileLine in fileLines)
            {
                // A line whose barcode and id match no product is silently dropped.
                var product = products.FindByBarcodeOrId(fileLine.Barcode, fileLine.Id);
                if (product != null)
                {
                    // Stays without size or color unless the branch below fills it, for example
                    // when the module is off or the product is not sold by size and color.
                    var attributes = new ProductAttributesDTO();
                    if (product.IsSoldBySizeAndColor && settings.EnableSizingAndColorsModule)
                    {
                        Size size;
                        Color color;
                        // continue drops this file line entirely, so a product sold by size and
                        // color yields no line when its variant cannot be derived from the barcode
                        // and description.
                        if (!product.TryGetSizeAndColor(fileLine.Barcode, fileLine.Description,
                            out size, out color)) continue;
                        attributes.ColorId = color.Id;
                        attributes.ColorName = color.Name;
                        attributes.SizeId = size.Id;
                        attributes.SizeName = size.Name;
                    }
                    // Under traceability with lot control, only the first of the line's serial or
                    // lot numbers names the lot; FirstOrDefault passes null when the list is
                    // empty. Otherwise Lot.Null is used, so the DTO below can always read Id and
                    // Number from lot.
                    Lot lot = settings.EnableTraceabilityModule && product.HasLotControl
                        ? lotRepository.GetOrCreate(fileLine.SerialOrLotNumbers.FirstOrDefault(), product)
                        : Lot.Null;
                    // The file's numbers are passed through only under traceability with
                    // serial-number control; otherwise the line gets an empty array.
                    string[] serialNumbers = settings.EnableTraceabilityModule && product.HasSerialNumberControl
                        ? fileLine.SerialOrLotNumbers
                        : new string[0];

                    // Imported lines start with Id 0 and no discounts. The VAT id, rate and
                    // surcharge come from the product's purchase VAT, while price and quantity
                    // come from the file line.
                    result.Add(new IncomingDeliveryNoteLineForEditionDTO
                    {
                        Product = new PurchasedProductDTO
                        {
                            Id = product.Id,
                            Name = product.Name,
                            PurchaseToSaleUnitFactor = product.PurchaseToSaleUnitFactor,
                            SurchargeRate = product.PurchaseVat.SurchargeRate,
                            VatId = product.PurchaseVat.Id,
                            VatRate = product.PurchaseVat.VatRate,
                            Attributes = attributes
                        },
                        CashDiscount = 0,
                        DiscountPercentage = 0,
                        Id = 0,
                        PricePerPurchaseUnit = fileLine.UnitPrice,
                        QuantityInPurchaseUnit = fileLine.Quantity,
                        Lot = new LotInDocumentDTO {Id = lot.Id, Number = lot.Number},
                        SerialNumbers = serialNumbers
                    });
                }
            }
            // Lines keep the order of the file lines that survived the checks above.
            return result.ToArray();
        }
    }
}
