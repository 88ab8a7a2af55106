/*
 * Gathers everything a scale-counter edit screen shows into one DTO: the counter's own fields, its
 * selected category and price list, its key grid size and mapped keys, and the full lists of
 * categories and price lists to choose from. Category, price-list and key conversions go through
 * injected mappers. Both repositories are read in full on every call, after the server settings
 * are loaded.
 */
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.ScaleSystem;
using CALVILIO.POS.Infrastructure;
using CALVILIO.POS.Infrastructure.Configuration;
using CALVILIO.POS.Infrastructure.System;

namespace CALVILIO.POS.Server.Mappers.Impl
{
    public class ScaleCounterToScaleCounterForEditionDTOMapper : IMapper<ScaleCounter, ScaleCounterForEditionDTO>
    {
        /// <summary>
        /// These two repositories supply the complete choice lists placed in ExistingCategories and
        /// ExistingPriceLists.
        /// </summary>
        private readonly ICategoryRepository categoryRepository;
        private readonly IPriceListRepository priceListRepository;

        /// <summary>
        /// The same category and price-list mappers convert both the selected item and every
        /// choice, so both have the same shape.
        /// </summary>
        private readonly IMapper<Category, CategoryInListDTO> categoryMapper;
        private readonly IMapper<PriceList, PriceListInListDTO> priceListMapper;
        private readonly IMapper<ScaleKey, ScaleKeyDTO> keyMapper;
        /// <summary>
        /// Load is called at the start of every Map.
        /// </summary>
        private readonly IObjectPersister<ServerSettings> serverSettings;

        public ScaleCounterToScaleCounterForEditionDTOMapper(ICategoryRepository categoryRepository,
                                                             IPriceListRepository priceListRepository, IProductRepository productRepository,
                                                             IMapper<Category, CategoryInListDTO> categoryMapper, IMapper<PriceList, PriceListInListDTO> priceListMapper,
                                                             IMapper<ScaleKey, ScaleKeyDTO> keyMapper, IObjectPersister<ServerSettings> serverSettings)
        {
            this.categoryRepository = categoryRepository;
            this.keyMapper = keyMapper;
            this.serverSettings = serverSettings;
            this.priceListMapper = priceListMapper;
            this.categoryMapper = categoryMapper;
            this.priceListRepository = priceListRepository;
        }

        #region IMapper<ScaleCounter,ScaleCounterForEditionDTO> Members

        public ScaleCounterForEditionDTO Map(ScaleCounter source)
        {
            // Settings are reloaded on each call, before any part of the DTO is built.
            serverSettings.Load();

            return new ScaleCounterForEditionDTO()
            {
                Category = categoryMapper.Map(source.Category),
                CounterNumber = source.Number,
                ExistingCategories = categoryRepository.FindAll().Select(x => categoryMapper.Map(x)).ToArray(),
                ExistingPriceLists = priceListRepository.FindAll().Select(x => priceListMapper.Map(x)).ToArray(),
                Id = source.Id,
                Name = source.Name,
                PriceList = priceListMapper.Map(source.PriceList),
                ScaleCount = source.ScaleCount,
                KeyTables = source.KeyTables,
                KeyTableColumns = source.KeyTableColumns,
                KeyTableRows = source.KeyTableRows,
                Keys = source.Keys.Select(x => keyMapper.Map(x)).ToArray()
            };
        }

        #endregion
    }
}
