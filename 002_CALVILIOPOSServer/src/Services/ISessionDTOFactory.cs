/*
 * Builds the SessionDTO for a login from the POS, the user, the chosen invoice profile and a
 * default language code.
 */
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Common.Documents;
using CALVILIO.POS.Domain.Restaurant;

namespace CALVILIO.POS.Server.Services
{
    public interface ISessionDTOFactory
    {
        SessionDTO Create(Pos pos, User user, InvoiceProfile invoiceProfile, string defaultLanguageCode);
    }
}
