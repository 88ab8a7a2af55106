/*
 * Gathers the choices a client needs for label printing: the printers the printer manager reports
 * as installed, and the id and name of every EPL label template in the repository.
 */
using System.Linq;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure.Printing;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using Castle.Core;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class GetPrintLabelOptionsHandler : AutoCommitMessageHandler<GetPrintLabelOptionsRequest>
    {
        private readonly IPrinterManager manager;
        private readonly IEplLabelRepository repository;

        public GetPrintLabelOptionsHandler(IPrinterManager manager, IEplLabelRepository repository)
        {
            this.manager = manager;
            this.repository = repository;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(GetPrintLabelOptionsRequest request)
        {
            // This projection is lazy, and ToArray below runs it. Only the id and name of each
            // template are copied, so the EPL content of the templates is not part of the
            // response.
            var dbEplLabels = repository.FindAll().Select(template => new EplLabelInListDTO {Id = template.Id, Name = template.Name});

            return new GetPrintLabelOptionsResponse
                       {
                           Options = new PrintLabelOptionsDTO
                                         {
                                             InstalledPrinters = manager.GetInstalledPrinters(),
                                             ExistingEplLabels = dbEplLabels.ToArray()
                                         }
                       };
        }
    }
}
