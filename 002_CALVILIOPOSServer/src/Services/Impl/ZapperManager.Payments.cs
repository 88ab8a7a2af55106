namespace CALVILIO.POS.Server.Services.Impl
{
    public partial class ZapperManager
    {
        /// <summary>Sends the pending Zapper operations of the tickets to the Zapper service.</summary>
        private void SendPayments()
        {
            Tx("envío de pagos a Zapper", zapperService.SendPayments);
        }

        /// <summary>Brings the state of the payments made with Zapper up to date.</summary>
        private void UpdatePayments()
        {
            Tx("actualización de pagos de Zapper", zapperService.UpdatePayments);
        }
    }
}
