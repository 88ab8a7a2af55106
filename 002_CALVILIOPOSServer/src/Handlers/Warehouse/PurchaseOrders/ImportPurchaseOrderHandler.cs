/*
 * Turns lines read from a purchase file into editable purchase order lines for the client; nothing
 * is saved here. Each file line is matched to a purchasable product by barcode, or by id when the
 * barcode is empty, and unmatched lines are dropped silently. If the product is sold by size and
 * color and the server settings enable that module, the line must also resolve to a size and color
 * or it is dropped. Price and ordered quantity come from the file, while discounts and delivered
 * quantity start at zero.
 */
using System.Collections.Generic;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Warehouse.PurchaseOrders
{
  public class ImportPurchaseOrderHandler : AutoCommitMessageHandler<ImportPurchaseOrderRequest>
  {
    private readonly IProductRepository repository;
    private readonly IObjectPersister<ServerSettings> settingsStore;

    public ImportPurchaseOrderHandler(IProductRepository repository, IObjectPersister<ServerSettings> settingsStore)
    {
      this.repository = repository;
      this.settingsStore = settingsStore;
    }

    protected override Bus.Common.Messages.AbstractMessage Process(ImportPurchaseOrderRequest request)
    {
      var response = new ImportPurchaseOrderResponse()
      {
        Lines = GetLines(request.PurchaseLines)
      };

      return response;
    }

    private PurchaseOrderLineForEditionDTO[] GetLines(IEnumerable<PurchaseLineInFileDTO> fileLines)
    {
      // Settings and the product list are loaded once for the whole file, not once per line.
      var settings = this.settingsStore.Load();
      var products = this.repository.FindForPurchase();
      var lines = new List<PurchaseOrderLineForEditionDTO>();

      foreach (var fileLine in fileLines)
      {
        var product = products.FindByBarcodeOrId(fileLine.Barcode, fileLine.Id);
        
        if (product != null)
        {
          var attributes = new ProductAttributesDTO();

          // With the module switched off, products sold by size and color are imported with an
          // empty ProductAttributesDTO.
          if (product.IsSoldBySizeAndColor && settings.EnableSizingAndColorsModule)
          {
            Size size;
            Color color;
            if(!product.TryGetSizeAndColor(fileLine.Barcode, fileLine.Description, out size, out color))
            {
              continue;
            }

            attributes.ColorId = color.Id;
            attributes.ColorName = color.Name;
            attributes.SizeId = size.Id;
            attributes.SizeName = size.Name;
          }

          // Id 0 marks the line as new. VAT id, VAT rate and surcharge come from the product's
          // purchase VAT, not from the file.
          lines.Add(new PurchaseOrderLineForEditionDTO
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
              CashDiscount = 0.0M,
              DiscountPercentage = 0.0M,
              Id = 0,
              PricePerPurchaseUnit = fileLine.UnitPrice,
              OrderedQuantityInPurchaseUnit = fileLine.Quantity,
              DeliveredQuantityInPurchaseUnits = 0.0M
            });
        }
      }

      return lines.ToArray();
    }
  }
}
