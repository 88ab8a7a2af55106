/*
 * How an offer applies and which kind of price change it gives.
 */
namespace CALVILIO.POS.Common.Offers
{
    public enum OfferApplicationMode
    {
        Activation = 0,
        ShowOnTicket = 1
    }

    public enum OfferType
    {
        Discount = 0,
        DirectDiscount = 1,
        FixedPrice = 2
    }
}
