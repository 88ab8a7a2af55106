/*
 * Reduces a scale counter to its list summary: id, name, counter number and scale count, leaving
 * out its keys, category and price list.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.ScaleSystem;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ScaleCounterToScaleCounterInListDTOMapper : IMapper<ScaleCounter, ScaleCounterInListDTO>
    {
        #region IMapper<ScaleCounter,ScaleCounterInListDTO> Members

        public ScaleCounterInListDTO Map(ScaleCounter source)
        {
            return new ScaleCounterInListDTO
            {
                CounterNumber = source.Number,
                Id = source.Id,
                Name = source.Name,
                ScaleCount = source.ScaleCount
            };
        }

        #endregion
    }
}
