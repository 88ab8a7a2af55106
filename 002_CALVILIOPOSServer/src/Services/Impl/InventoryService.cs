/*
 * Builds editable inventory lines by matching lines read from an inventory file against every
 * product eligible for inventory. Each result pairs the counted stock from the file with the
 * expected stock computed from movements in a warehouse up to a date. The partial variant keeps
 * only entries found in the file; the complete variant keeps every entry, with counted stock 0
 * where the file has no match. When the sizing-and-colors module is enabled in settings, a product
 * sold by size and color expands into one entry per size/color pair; every other product yields a
 * single entry. All produced lines carry Id 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Sales.Catalogue.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Common;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Services;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;

namespace CALVILIO.POS.Server.Services.Impl
{
    public class InventoryService : IInventoryService
    {
        private readonly IProductRepository repository;
        private readonly IMovementDAO movementDAO;
        private readonly IObjectPersister<ServerSettings> settingsStore;

        public InventoryService(IProductRepository repository, IMovementDAO movementDAO,
            IObjectPersister<ServerSettings> settingsStore)
        {
            this.repository = repository;
            this.movementDAO = movementDAO;
            this.settingsStore = settingsStore;
        }

        public InventoryLineForEditionDTO[] GetPartialInventoryFor(
            int warehouseId, DateTime date, IEnumerable<InventoryLineInFileDTO> inventoryCsvLines)
        {
            // ToArray materialises the file lines once, because they are scanned again for every
            // product and every size/color pair.
            return GetInventoyLinesFrom(warehouseId, date, inventoryCsvLines.ToArray(), createForAllInventoryProducts: false);
        }

        public InventoryLineForEditionDTO[] GetCompleteInventoryFor(
            int warehouseId, DateTime date, IEnumerable<InventoryLineInFileDTO> inventoryCsvLines)
        {
            return GetInventoyLinesFrom(warehouseId, date, inventoryCsvLines.ToArray(), createForAllInventoryProducts: true);
        }

        private InventoryLineForEditionDTO[] GetInventoyLinesFrom(
            int warehouseId, DateTime date, InventoryLineInFileDTO[] fileLines, bool createForAllInventoryProducts)
        {
            // Settings are loaded once per call, so the module flag is consistent for all
            // products.
            var settings = settingsStore.Load();

            // Example: a product with 2 sizes and 3 colors yields 6 entries. The complete mode
            // keeps all 6, while the partial mode keeps only the pairs matched by at least one
            // file line.
            return repository.FindForInventory()
                .SelectMany(p => p.IsSoldBySizeAndColor && settings.EnableSizingAndColorsModule
                        ? GetInventoryLinesWithSizeAndColor(warehouseId, date, p, fileLines)
                        : GetImportedLinesWithoutSizeAndColor(warehouseId, date, p, fileLines)
                   )
                .Where(x => createForAllInventoryProducts || x.IncludedInFile)
                .Select(x => x.InventoryLine)
                .ToArray();
        }

        private IEnumerable<ImportedLine> GetImportedLinesWithoutSizeAndColor(int warehouseId, DateTime date, Product product,
            InventoryLineInFileDTO[] allLines)
        {
            // A file line matches when it carries one of the product's barcodes or the product's
            // Id. Several matches are summed, so lines counting 4 and 6 give an actual stock of
            // 10.
            var lines = allLines.Where(l => product.HasBarcode(l.Barcode) || product.Id == l.Id).ToArray();

            // A single-element iterator, so the expected-stock query runs only when the caller
            // enumerates it.
            yield return new ImportedLine
            {
                IncludedInFile = lines.Any(),
                InventoryLine = new InventoryLineForEditionDTO
                {
                    Id = 0,
                    ActualStockInSaleUnit = lines.Sum(x => x.ActualStock),
                    ExpectedStockInSaleUnit = movementDAO.GetStockInSaleUnitFor(warehouseId, product.Id, 0, 0, date),
                    Product = new StockedProductDTO {Id = product.Id, Name = product.Name}
                }
            };
        }

        private IEnumerable<ImportedLine> GetInventoryLinesWithSizeAndColor(int warehouseId, DateTime date, Product product,
            InventoryLineInFileDTO[] allLines)
        {
            // The pairs come from crossing every value of the product's size group with every
            // value of its color group.
            IList<Size> sizes = product.IsSoldBySizeAndColor ? product.SizeGroup.GetValues() : Size.Null.AsArray();
            IList<Color> colors = product.IsSoldBySizeAndColor ? product.ColorGroup.GetValues() : Color.Null.AsArray();

            return sizes.SelectMany(
                s => colors, (size, color) =>
                {
                    // Finds the barcode registered for this exact size/color pair; it is null when
                    // none exists, and then only the description rule can match.
                    var sizeAndColorBarcode = product.GetSizingAndColorBarcodes()
                        .FirstOrDefault(
                            b => b.Color.Id == color.Id && b.Size.Id == size.Id);

                    // The description rule matches lines ending in "{product} {size} / {color}",
                    // so for product "Shirt", size "M" and color "Red" a description ending in
                    // "Shirt M / Red" counts toward this pair.
                    var lines = allLines
                        .Where(l => (sizeAndColorBarcode != null && l.Barcode == sizeAndColorBarcode.Value) ||
                                    l.Description.EndsWith(string.Format("{0} {1} / {2}", product.Name, size.Name, color.Name)))
                        .ToArray();

                    return new ImportedLine
                    {
                        IncludedInFile = lines.Any(),
                        InventoryLine = new InventoryLineForEditionDTO
                        {
                            Id = 0,
                            ActualStockInSaleUnit = lines.Sum(x => x.ActualStock),
                            ExpectedStockInSaleUnit = movementDAO.GetStockInSaleUnitFor(
                                warehouseId, product.Id, size.Id, color.Id, date),
                            Product = new StockedProductDTO
                            {
                                Id = product.Id,
                                Name = product.Name,
                                Attributes = new ProductAttributesDTO
                                {
                                    SizeId = size.Id,
                                    ColorId = color.Id,
                                    SizeName = size.Name,
                                    ColorName = color.Name
                                }
                            }
                        }
                    };
                });
        }

        /// <summary>
        /// Carries whether any file line matched, which the partial mode uses to filter before only
        /// InventoryLine is returned.
        /// </summary>
        private class ImportedLine
        {
            public bool IncludedInFile { get; set; }
            public InventoryLineForEditionDTO InventoryLine { get; set; }
        }
    }
}
