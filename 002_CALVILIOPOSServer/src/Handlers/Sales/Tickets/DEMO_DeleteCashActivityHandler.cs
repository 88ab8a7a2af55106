/*
 * Rejects every request to delete cash activity. Handle never returns a response; it always throws
 * a LicenseException with a localised message and the NotEnoughPrivileges error type, so this
 * handler never performs the deletion.
 */
using CALVILIO.POS.Bus.Common;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.Messages;
using CALVILIO.POS.Common.Exceptions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Sales.Tickets
{
    public class DEMO_DeleteCashActivityHandler : AbstractMessageHandler<DeleteCashActivityRequest>
    {
        public override AbstractMessage Handle(DeleteCashActivityRequest message)
        {
            throw new LicenseException(Localize.Text(Res.Msg.MSG_OPERATION_CANNOT_BE_EXECUTED_FOR_DEMO_LICENSE), LicenseErrorType.NotEnoughPrivileges);
        }
    }
}
