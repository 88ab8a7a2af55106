/*
 * Builds the options a point of sale needs to print a standard invoice. These are the printers the
 * printer manager reports as installed, every print template mapped to a list DTO, and the printer
 * and template currently selected for that POS. It runs inside the transaction that
 * AutoCommitMessageHandler commits after Process returns.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Printing.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Infrastructure.Printing;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Domain.Printing.Tickets;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;

namespace CALVILIO.POS.Server.Handlers.Printing
{
    public class GetPrintInvoiceOptionsHandler : AutoCommitMessageHandler<GetPrintInvoiceOptionsRequest>
    {
        private readonly IPrinterManager manager;
        private readonly IPrintTemplateRepository templateRepository;
        private readonly IMapper<PrintTemplate, PrintTemplateInListDTO> mapper;
        private readonly IPosRepository posRepository;
        
        public GetPrintInvoiceOptionsHandler(IPrinterManager manager, IPrintTemplateRepository templateRepository, 
            IMapper<PrintTemplate, PrintTemplateInListDTO> mapper, IPosRepository posRepository)
        {
            this.manager = manager;
            this.templateRepository = templateRepository;
            this.mapper = mapper;
            this.posRepository = posRepository;
        }
        
        protected override AbstractMessage Process(GetPrintInvoiceOptionsRequest request)
        {
            Domain.Restaurant.Pos pos = this.posRepository.FindById(request.PosId);

            // Cae el request y la respuesta se hace antes de devolver el control al caller
            // para que no tenga problemas de lazy-load

            var installedPrinters = this.manager.GetInstalledPrinters();
            // ToArray runs the mapping while the unit of work is still open. The same array is
            // returned and is also searched for the selected template.
            var templates = this.templateRepository.FindAll().Select(mapper.Map).ToArray();

            // Template uses SingleOrDefault. It is null when no listed template has the POS's
            // template id, and it throws if more than one does. PrintTemplate must not be null,
            // because its Id is read directly. Printer is copied unchanged from the POS's standard
            // invoice options.
            return new GetPrintInvoiceOptionsResponse()
            {
                Options = new PrintInvoiceOptionsDTO
                {
                    InstalledPrinters = installedPrinters,
                    ExistingTemplates = templates,
                    Printer = pos.StandardInvoiceOptions.PrinterName,
                    Template = templates.SingleOrDefault(x => x.Id == pos.StandardInvoiceOptions.PrintTemplate.Id),
 
                }
            };
        }
    }
}
