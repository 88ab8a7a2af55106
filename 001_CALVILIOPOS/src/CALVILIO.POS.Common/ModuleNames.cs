namespace CALVILIO.POS.Common
{
    /// <summary>The names of the licensed modules, as the licence manager and the clients know them.</summary>
    public static class ModuleNames
    {
        public const string POS = "POS";
        public const string PURCHASES_AND_STOCK = "PurchasesAndStock";
        public const string CASH_CONTROL = "CashControl";
        public const string SCALE_SYSTEM = "ScaleSystem";
        public const string SCHEDULE = "Schedule";
        public const string SIZING_AND_COLORS = "SizingAndColors";
        public const string TRACEABILITY = "Traceability";

        public static readonly string[] ALL =
            {
                POS, PURCHASES_AND_STOCK, CASH_CONTROL, SCALE_SYSTEM, SCHEDULE, SIZING_AND_COLORS, TRACEABILITY
            };
    }
}
