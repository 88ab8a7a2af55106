namespace CALVILIO.POS.Common.Restaurant
{
    public enum NamedDiscountType
    {
        LineDiscount = 0,
        OrderDiscount = 1
    }

    public enum PriceListScheduleDateKind
    {
        AnyDate = 0,
        SingleDate = 1,
        DateRange = 2,
        DatesBetween = 3,
        StartingFromDate = 4
    }

    /// <summary>
    /// Whether a product's line is printed. Print, Always and PrintAsOrdered print the line whatever
    /// its price; NotPrint, ForceOff and PrintAlways (the edition form's "disable print if price is
    /// zero") hide a line whose price is zero.
    /// </summary>
    public enum ProductPrintMode
    {
        Print = 0,
        Always = Print,
        PrintAsOrdered = Print,
        NotPrint = 1,
        ForceOff = NotPrint,
        PrintAlways = NotPrint,
        IfPriceEqualsZero = 2
    }

    /// <summary>The scale attached to a point of sale.</summary>
    public enum ScaleType
    {
        NONE = 0
    }

    /// <summary>
    /// How a price list's prices are printed: Ticket prices include VAT (WithTax, VatIncluded,
    /// RetailReceipt and BarTicket name the same kind); InvoiceA prices exclude it (Receipt).
    /// </summary>
    public enum TicketType
    {
        Ticket = 0,
        WithTax = Ticket,
        VatIncluded = Ticket,
        RetailReceipt = Ticket,
        BarTicket = Ticket,
        InvoiceA = 1,
        Receipt = InvoiceA
    }

    public enum WhenPrint
    {
        Never = 0,
        WhenNextOrder = 1
    }

    public enum SearchMode
    {
        ByName = 0,
        ByBarcode = 1
    }

    public enum FlowAction
    {
        ReturnToLogin = 0,
        StayInSale = 1
    }
}
