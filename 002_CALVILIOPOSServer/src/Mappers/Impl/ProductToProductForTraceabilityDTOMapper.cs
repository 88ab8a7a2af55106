/*
 * Builds the traceability view of a product: its identity, its family name, every barcode value
 * flattened to a string, the barcode summary and the lot-control flag.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ProductToProductForTraceabilityDTOMapper : IMapper<Product, ProductForTraceabilityDTO>
    {
        public ProductForTraceabilityDTO Map(Product source)
        {
            return new ProductForTraceabilityDTO()
            {
                Id = source.Id,
                Name = source.Name,
                FamilyName = source.Family.Name,

                Barcodes = source.GetAllBarcodes().Select(x => x.Value).ToArray(),
                BarcodeSummary = source.BarcodeSummary,
                HasLotControlOnSale = source.HasLotControlOnSale

            };
        }
    }
}
