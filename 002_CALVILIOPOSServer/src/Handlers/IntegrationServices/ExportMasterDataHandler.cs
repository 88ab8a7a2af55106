/*
 * Returns master data that the XML integration service exports as a string for the types listed in
 * the request. The work runs inside the transaction that AutoCommitMessageHandler opens around
 * Process and commits afterwards.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.IntegrationServices.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.IntegrationServices;

namespace CALVILIO.POS.Server.Handlers.IntegrationServices
{
    /// <summary>
    /// Handler para la exportación de datos maestros
    /// </summary>
    public class ExportMasterDataHandler : AutoCommitMessageHandler<ExportMasterDataRequest>
    {
        private readonly IXmlIntegrationService service;

        public ExportMasterDataHandler(IXmlIntegrationService service)
        {
            this.service = service;
        }

        protected override AbstractMessage Process(ExportMasterDataRequest request)
        {
            return new ExportMasterDataResponse { Data = service.ExportMasterDataToString(request.Types) };
        }
    }
}
