/*
 * Answers an export request by asking the XML integration service for the data of the request's
 * business day as one string, and returns that string in an ExportDataResponse.
 */
using CALVILIO.POS.Bus.IntegrationServices.Messages;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.IntegrationServices;
using Castle.Core;

namespace CALVILIO.POS.Server.Handlers.IntegrationServices
{
    public class ExportDataHandler : AutoCommitMessageHandler<ExportDataRequest>
    {
        private readonly IXmlIntegrationService service;

        public ExportDataHandler(IXmlIntegrationService service)
        {
            this.service = service;
        }

        #region AutoCommitMessageHandler<ExportDataRequest> Members

        /// <summary>
        /// The business day is passed through unchanged, and the service decides what to export and
        /// how to serialise it.
        /// </summary>
        protected override Bus.Common.Messages.AbstractMessage Process(ExportDataRequest request)
        {
            return new ExportDataResponse
                       {
                           Data = service.ExportAllToString(request.BusinessDay)
                       };
        }

        #endregion
    }
}
