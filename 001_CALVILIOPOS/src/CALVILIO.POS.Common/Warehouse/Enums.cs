namespace CALVILIO.POS.Common.Warehouse
{
    /// <summary>A variation changes one warehouse's stock; a transfer moves stock between two.</summary>
    public enum StockChangeType
    {
        Variation = 0,
        Transfer = 1
    }

    /// <summary>What caused a stock movement of a lot or a serial number.</summary>
    public enum MovementSourceType
    {
        Sale = 0,
        SerialNumberFix = 1,
        IncomingDeliveryNote = 2,
        StockChange = 3
    }

    public enum ProductExportFormat
    {
    }
}
