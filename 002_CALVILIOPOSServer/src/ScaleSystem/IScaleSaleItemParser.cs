/*
 * Declares a parser that turns one scale ticket line into a ScaleSaleItem.
 */
using CALVILIO.POS.Domain.ScaleSystem;

namespace CALVILIO.POS.Server.ScaleSystem {
    public interface IScaleSaleItemParser {
        ScaleSaleItem Parse(string ticketLine);
    }
}
