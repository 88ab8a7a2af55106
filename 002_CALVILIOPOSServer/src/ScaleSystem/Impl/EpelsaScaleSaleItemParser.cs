/*
 * Turns one fixed-width line from a scale ticket file into a ScaleSaleItem by cutting fields at
 * fixed character positions. It returns null for lines that are too short or marked canceled. The
 * product name comes from a PLU lookup in the product repository.
 */
using System;
using System.Globalization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.ScaleSystem;
using CALVILIO.POS.Common;

namespace CALVILIO.POS.Server.ScaleSystem.Impl
{
    public class EpelsaScaleSaleItemParser : IScaleSaleItemParser
    {
        private readonly IProductRepository productRepository;

        public EpelsaScaleSaleItemParser(IProductRepository productRepository)
        {
            this.productRepository = productRepository;
        }

        public ScaleSaleItem Parse(string ticketLine)
        {
            // The last field used ends at index 85 (74 + 12), so shorter lines are rejected with
            // null, and callers filter them out.
            if (ticketLine.Length < 86)
            {
                return null;
            }

            // The character 'S' at index 71 marks a canceled line, which is dropped like a short
            // one.
            bool wasCanceled = ticketLine[71] == 'S';
            if (wasCanceled)
            {
                return null;
            }

            string plu = ticketLine.Substring(34, 4);

            // The quantity and date parses throw on malformed text rather than returning null.
            // ProductName falls back to an empty string when no product has this PLU.
            return new ScaleSaleItem()
                       {
                           PLU = plu,
                           Quantity = decimal.Parse(ticketLine.Substring(54, 7), CultureInfo.InvariantCulture),
                           UnitPrice = Barcode.GetPriceFromString(ticketLine.Substring(46, 8)),
                           CreationDate = DateTime.ParseExact(ticketLine.Substring(74, 12), "ddMMyyyyHHmm", CultureInfo.InvariantCulture),
                           Scale = ticketLine.Substring(9, 2),
                           Ticket = ticketLine.Substring(0, 4),
                           User = ticketLine.Substring(11, 4),
                           ProductName = productRepository.FindByPriceLookUpCode(plu).ToMaybe().Convert(x => x.Name).GetValueOr("")
                       };
        }
    }
}
