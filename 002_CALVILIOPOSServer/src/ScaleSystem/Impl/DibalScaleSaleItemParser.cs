/*
 * Turns one fixed-width, 43-character Dibal ticket line into a ScaleSaleItem by cutting fields at
 * fixed offsets. It looks the product up by its PLU only to set the quantity scale and the product
 * name. Lines of any other length yield null instead of an item.
 */
namespace CALVILIO.POS.Server.ScaleSystem.Impl
{
    using System;
    using System.Globalization;

    using CALVILIO.POS.Common;
    using CALVILIO.POS.Domain.Catalogue;
    using CALVILIO.POS.Domain.Repositories;
    using CALVILIO.POS.Domain.ScaleSystem;
    using CALVILIO.POS.Server.ScaleSystem;

    public class DibalScaleSaleItemParser : IScaleSaleItemParser
    {
        private readonly IProductRepository productRepository;

        public DibalScaleSaleItemParser(IProductRepository productRepository)
        {
            this.productRepository = productRepository;
        }

        public ScaleSaleItem Parse(string ticketLine)
        {
            // Si la longitud de la línea es incorrecta, se ignora la línea
            if (ticketLine.Length != 43)
            {
                return null;
            }

            string pluNumber = ticketLine.Substring(1, 4);

            // An unknown PLU still produces an item, with an empty product name and the quantity
            // left in thousandths.
            Maybe<Product> maybeProduct = this.productRepository.FindByPriceLookUpCode(pluNumber).ToMaybe();

            // siempre por cada venta la unidad es 0.001
            var quantity = decimal.Parse(ticketLine.Substring(6, 5), CultureInfo.InvariantCulture) / 1000;

            // si el producto se vende por unidades, lo tengo que pasar a unidad normal en lugar de miles (ej 1.000 -> 1)
            maybeProduct.Apply(
                p =>
                {
                    // Example: field '00002' parses to 0.002 and becomes 2 for a product not sold
                    // by weight, but stays 0.002 for a weighed one.
                    if (!p.IsSoldByWeight) quantity = quantity *= 1000;
                });

            // The character at index 5 is the sign: '0' keeps the quantity positive and any other
            // character negates it. Characters 0 and 16–21 are never read, and the date is parsed
            // as day, month, two-digit year, hour and minute.
            return new ScaleSaleItem
                    {
                        PLU = pluNumber,
                        Quantity = ticketLine.Substring(5, 1) == "0" ? quantity : -1 * quantity,
                        UnitPrice = Barcode.GetPriceFromString(ticketLine.Substring(11, 5)),
                        CreationDate = DateTime.ParseExact(ticketLine.Substring(22, 10), @"ddMMyyHHmm", CultureInfo.InvariantCulture),
                        User = ticketLine.Substring(32, 5),
                        Scale = ticketLine.Substring(37, 2),
                        Ticket = ticketLine.Substring(39, 4),
                        ProductName = maybeProduct.Convert(x => x.Name).GetValueOr("")
            };
        }
    }
}
