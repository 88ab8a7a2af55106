/*
 * Validates incoming data through the XML integration service and reports the outcome to the
 * caller.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.IntegrationServices.Messages;
using CALVILIO.POS.Common;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.IntegrationServices;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.IntegrationServices
{
    public class ValidateDataHandler : AbstractMessageHandler<ValidateDataRequest>
    {
        private readonly IXmlIntegrationService service;

        public ValidateDataHandler(IXmlIntegrationService service)
        {
            this.service = service;
        }

        /// <summary>
        /// Overrides Handle(T) directly instead of deriving from AutoCommitMessageHandler, so the
        /// transaction is committed only when validation succeeds. On failure it is rolled back and
        /// FailureMessage is returned in ErrorMessage.
        /// </summary>
        public override AbstractMessage Handle(ValidateDataRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                XmlImportResult result = service.Validate(message.Data);
                var response = new ValidateDataResponse { Success = result.Success, ErrorMessage = result.FailureMessage };
                if (response.Success)
                    tx.Commit();
                else
                    tx.Rollback();

                return response;
            }
        }
    }
}
