/*
 * Returns the sizes of one size group and the colors of one color group together, for use in a
 * product form. Process loads each group by its Id from its own repository, takes the group's
 * values through GetValues and maps each size and color to its DTO with the injected mappers. It
 * then wraps both arrays in a single SizesAndColorsDTO. The two groups are looked up
 * independently, so their ids need not be related.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Products
{
    public class GetSizeAndColorsHandler : AutoCommitMessageHandler<GetSizesAndColorsRequest>
    {
        /// <summary>
        /// Sizes and colors come from separate group repositories and are mapped by separate
        /// mappers, so the two halves of the response never share a source.
        /// </summary>
        private readonly ISizeGroupRepository sizeGroupRepository;
        private readonly IColorGroupRepository colorGroupRepository;
        private readonly IMapper<Size, Bus.Common.DTOs.SizeDTO> sizeMapper;
        private readonly IMapper<Color, Bus.Common.DTOs.ColorDTO> colorMapper;

        public GetSizeAndColorsHandler(ISizeGroupRepository sizeGroupRepository, IColorGroupRepository colorGroupRepository, IMapper<Size, Bus.Common.DTOs.SizeDTO> sizeMapper, IMapper<Color, Bus.Common.DTOs.ColorDTO> colorMapper)
        {
            this.sizeGroupRepository = sizeGroupRepository;
            this.colorGroupRepository = colorGroupRepository;
            this.sizeMapper = sizeMapper;
            this.colorMapper = colorMapper;
        }

        #region Overrides of AbstractMessageHandler<GetSizeAndColors>

        protected override AbstractMessage Process(GetSizesAndColorsRequest request)
        {
            // Both groups are loaded before any mapping takes place, and each group's values are
            // enumerated once by Select and ToArray.
            var sizeGroup = sizeGroupRepository.FindById(request.SizeGroupId).GetValues();
            var colorGroup = colorGroupRepository.FindById(request.ColorGroupId).GetValues();

            // Sizes and Colors are arrays, so the response holds mapped values rather than
            // deferred queries that would run after Process returns.
            return new GetSizesAndColorsResponse
                        {
                            SizesAndColors = new SizesAndColorsDTO
                                                {
                                                    Sizes = sizeGroup.Select(s => sizeMapper.Map(s)).ToArray(), 
                                                    Colors = colorGroup.Select(c => colorMapper.Map(c)).ToArray()
                                                }
                        };
        }

        #endregion
    }
}
