/*
 * Imports XML data sent in the request inside a transaction that this handler opens and closes
 * itself. It commits only when the integration service reports success and rolls back otherwise.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.IntegrationServices.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.IntegrationServices;
using CALVILIO.Stack.Persistence;
using Castle.Core;

namespace CALVILIO.POS.Server.Handlers.IntegrationServices
{
    public class ImportDataHandler : AbstractMessageHandler<ImportDataRequest>
    {
        private readonly IXmlIntegrationService service;

        public ImportDataHandler(IXmlIntegrationService service)
        {
            this.service = service;
        }

        public override AbstractMessage Handle(ImportDataRequest message)
        {
            // The transaction comes from the current unit of work, so a failed import is rolled
            // back as a whole. Disposing the transaction at the end of the using block closes its
            // scope.
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                var result = service.Import(message.Data);
                // The service's failure message is copied into the response so the caller can see
                // why the import was refused.
                var response = new ImportDataResponse {Success = result.Success, ErrorMessage = result.FailureMessage};
                if (response.Success)
                {
                    transaction.Commit();
                }
                else
                {
                    transaction.Rollback();
                }

                return response;
            }
        }
    }
}
