/*
 * Turns lines read from a stock change file into editable stock change lines without saving them.
 * Each line is matched to an inventory product by barcode, or by id when the barcode is empty, and
 * unmatched lines are dropped. Products sold by size and color must resolve a size and color from
 * the barcode or description, or the line is dropped; unlike the purchase import, no settings
 * check applies. Each kept line gets a lot from its first serial or lot number and, for
 * serial-controlled products, all those numbers as serial numbers.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Warehouse.StockChanges
{
  public class ImportStockChangeHandler : AutoCommitMessageHandler<ImportStockChangeRequest>
  {
    private readonly IProductRepository repository;
    private readonly ILotRepository lotRepository;

    public ImportStockChangeHandler(IProductRepository repository, ILotRepository lotRepository)
    {
      this.repository = repository;
      this.lotRepository = lotRepository;
    }

    protected override Bus.Common.Messages.AbstractMessage Process(ImportStockChangeRequest request)
    {
      var response = new ImportStockChangeResponse()
      {
        Lines = GetLines(request.StockChangeLines)
      };

      return response;
    }

    private StockChangeLineForEditionDTO[] GetLines(IEnumerable<StockChangeLineInFileDTO> fileLines)
    {
      var products = this.repository.FindForInventory();
      var lines = new List<StockChangeLineForEditionDTO>();

      foreach (var fileLine in fileLines)
      {
        var product = products.FindByBarcodeOrId(fileLine.Barcode, fileLine.Id);

        if (product != null)
        {
          var attributes = new ProductAttributesDTO();

          if (product.IsSoldBySizeAndColor)
          {
            Size size;
            Color color;
            if (!product.TryGetSizeAndColor(fileLine.Barcode, fileLine.Description, out size, out color))
            {
              continue;
            }

            attributes.ColorId = color.Id;
            attributes.ColorName = color.Name;
            attributes.SizeId = size.Id;
            attributes.SizeName = size.Name;
          }

          // The first of the line's serial or lot numbers, or null when there are none, is used
          // with the product to obtain the lot. That lot's id and number go into the line.
          var lot = this.lotRepository.GetOrCreate(fileLine.SerialOrLotNumbers.FirstOrDefault(), product);
          // For products without serial number control, the numbers serve only as a lot number and
          // an empty serial list is sent.
          var serialNumbers = product.HasSerialNumberControl ? fileLine.SerialOrLotNumbers : new string[] {};

          lines.Add(new StockChangeLineForEditionDTO
                      {
                        Product = new StockedProductDTO
                                    {
                                      Id = product.Id,
                                      Name = product.Name,
                                      Attributes = attributes
                                    },
                        Id = 0,
                        QuantityInSaleUnit = fileLine.Quantity,
                        Lot = new LotInDocumentDTO
                                {
                                  Id = lot.Id,
                                  Number = lot.Number
                                },
                        SerialNumbers = serialNumbers
                      });
        }
      }

      return lines.ToArray();
    }
  }
}
