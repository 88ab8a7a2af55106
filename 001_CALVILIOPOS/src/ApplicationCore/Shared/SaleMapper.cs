// The server's ticket handlers name this class in a using alias only.
namespace CALVILIO.POS.ApplicationCore.Shared.Mappers.Sales
{
    public static class SaleMapper
    {
    }
}
