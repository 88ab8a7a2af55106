/*
 * Maps a lot to the minimal DTO used inside documents, carrying only its Id and Number.
 */
using CALVILIO.POS.Bus.Warehouse.DTOs;
using CALVILIO.POS.Domain.Warehouse;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class LotToLotInDocumentDTOMapper : IMapper<Lot, LotInDocumentDTO>
    {
        public LotInDocumentDTO Map(Lot source)
        {
            return new LotInDocumentDTO
            {
                Id = source.Id,
                Number = source.Number
            };
        }
    }
}
