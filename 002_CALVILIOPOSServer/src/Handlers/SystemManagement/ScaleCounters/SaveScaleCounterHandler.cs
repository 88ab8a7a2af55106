/*
 * Creates or updates a scale counter from its edition DTO and audits the result. GetScaleCounter
 * chooses between a new entity (Id 0) and the stored one. It then copies the scalar fields,
 * resolves the price list, category and key products through their repositories, and replaces the
 * key layout. Process saves the entity and registers an audit event with its details. The DTO may
 * come from the create, duplicate or edit handlers.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.ScaleSystem;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.ScaleCounters
{
    public class SaveScaleCounterHandler : AutoCommitMessageHandler<SaveScaleCounterRequest>
    {
        private readonly IScaleCounterRepository repository;
        private readonly IPriceListRepository priceListRepository;
        private readonly ICategoryRepository categoryRepsitory;
        private readonly IAuditEventDAO auditory;
        private readonly IProductRepository productRepository;

        public SaveScaleCounterHandler(IScaleCounterRepository repository, 
                                       IAuditEventDAO auditory, 
                                       IPriceListRepository priceListRepository, 
                                       ICategoryRepository categoryRepsitory, 
                                       IProductRepository productRepository)
        {
            this.repository = repository;
            this.productRepository = productRepository;
            this.categoryRepsitory = categoryRepsitory;
            this.priceListRepository = priceListRepository;
            this.auditory = auditory;
        }

        /// <summary>
        /// Builds the entity to save from the DTO; it is shared by new and existing counters.
        /// </summary>
        private ScaleCounter GetScaleCounter(ScaleCounterForEditionDTO dto)
        {
            // Id 0 marks a new counter, as produced by the create and duplicate handlers. Any
            // other Id loads the stored entity, whose fields are then overwritten in place.
            var scaleCounter = dto.Id == 0 ? new ScaleCounter() : repository.FindById(dto.Id);
            
            // Surrounding whitespace is stripped from the name before storing; a null Name would
            // throw here.
            scaleCounter.Name = dto.Name.Trim();
            scaleCounter.Number = dto.CounterNumber;
            // The price list and category are resolved from their Ids, so the DTO only needs the
            // Id of each nested object. dto.PriceList and dto.Category must not be null.
            scaleCounter.PriceList = priceListRepository.FindById(dto.PriceList.Id);
            scaleCounter.ScaleCount = dto.ScaleCount;
            scaleCounter.KeyTables = dto.KeyTables;
            scaleCounter.KeyTableRows = dto.KeyTableRows;
            scaleCounter.KeyTableColumns = dto.KeyTableColumns;
            
            // Each key becomes a new ScaleKey at its table, row and column, with its product
            // obtained through Load by Id. The whole set is handed to SetKeys at once.
            scaleCounter.SetKeys(dto.Keys.Select(x => 
                new ScaleKey(x.Table, x.Row, x.Column, productRepository.Load(x.Product.Id))).ToArray());
            
            scaleCounter.Category = categoryRepsitory.FindById(dto.Category.Id);

            return scaleCounter;
        }

        protected override AbstractMessage Process(SaveScaleCounterRequest request)
        {
            // The entity is fully populated before Save, for both new and existing counters.
            var scaleCounter = GetScaleCounter(request.Data);
            repository.Save(scaleCounter);
            // The audit event is registered after Save and carries the counter's string form and
            // its details.
            auditory.Register(Audit.Event(Bus.Security.DTOs.AuditEventType.ScaleCounterSaved, request).Text(Msg.MSG_PRICE_LIST_SAVED, Audit.String(scaleCounter)).Details(Audit.Details(scaleCounter)));

            return new SaveScaleCounterResponse();
        }

        
    }

   
}
