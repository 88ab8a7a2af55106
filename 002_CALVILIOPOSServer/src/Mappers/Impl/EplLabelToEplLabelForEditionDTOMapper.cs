/*
 * Builds the edit DTO of an EPL label, copying its id, content and name.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Printing.Labels;
using CALVILIO.POS.Infrastructure.Printing;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class EplLabelToEplLabelForEditionDTOMapper : IMapper<EplLabel, EplLabelForEditionDTO>
    {
        private readonly IPrinterManager printerManager;

        public EplLabelToEplLabelForEditionDTOMapper(IPrinterManager printerManager)
        {
            this.printerManager = printerManager;
        }

        /// <summary>
        /// InstalledPrinters is queried from the printer manager on every Map call, so each edit
        /// DTO lists the printers present at that moment.
        /// </summary>
        public EplLabelForEditionDTO Map(EplLabel source)
        {
            return new EplLabelForEditionDTO
            {
                Id = source.Id,
                EplContent = source.EplContent,
                Name = source.Name,
                InstalledPrinters = printerManager.GetInstalledPrinters()
            };
        }      
    }
}
