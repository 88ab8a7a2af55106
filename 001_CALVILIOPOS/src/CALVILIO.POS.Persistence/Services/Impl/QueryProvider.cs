namespace CALVILIO.POS.Persistence.Services.Impl
{
    /// <summary>Full edition: invoices and delivery notes share the series' numbering.</summary>
    public class QueryProvider : IQueryProvider
    {
        public virtual string MaxExistingNumberInSerie
        {
            get
            {
                return "select coalesce(max(n.Number), 0) from (" +
                       "select Number from Invoice where Serie = :serie " +
                       "union all select Number from DeliveryNote where Serie = :serie) n";
            }
        }
    }

    /// <summary>Mini edition (Firebird): it issues invoices only.</summary>
    public class MiniQueryProvider : IQueryProvider
    {
        public string MaxExistingNumberInSerie
        {
            get { return "select coalesce(max(Number), 0) from Invoice where Serie = :serie"; }
        }
    }
}
