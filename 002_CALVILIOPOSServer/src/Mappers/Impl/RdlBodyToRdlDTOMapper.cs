/*
 * Copies only an RDL body's description and file name into its DTO; the mapper has no dependencies
 * and needs no setup.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Printing.Tickets.Rdl;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class RdlBodyToRdlDTOMapper : IMapper<RdlBody, RdlBodyDTO>
    {
        public RdlBodyDTO Map(RdlBody source)
        {
            return new RdlBodyDTO
                       {
                           Description = source.Description,
                           FileName = source.FileName
                       };
        }
    }
}
