/*
 * Stores a price list sent from the edition form, either creating it or updating the existing one,
 * and audits the change. Handle turns the DTO into an entity with GetPriceList, saves it through
 * the repository, registers a PriceListSave event with the list's text and details, and then
 * commits. GetPriceList decides between a new and an existing list by the DTO's Id.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Domain.Exceptions;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Common.Localization;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PriceLists
{
    public class SavePriceListHandler:AbstractMessageHandler<SavePriceListRequest>
    {
        private readonly IPriceListRepository repository;
        private readonly IAuditEventDAO auditory;


        public SavePriceListHandler(IPriceListRepository repository, IAuditEventDAO auditory)
        {
            this.repository = repository;
            this.auditory = auditory;
        }

        #region Overrides of AbstractMessageHandler<SavePriceList>

        public override AbstractMessage Handle(SavePriceListRequest message)
        {
            using(IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                PriceList priceList = GetPriceList(message.Data);
                repository.Save(priceList);

                // The audit event is registered after Save, so Audit.String and Audit.Details see
                // the values just assigned. Commit follows both.
                auditory.Register(Audit.Event(AuditEventType.PriceListSave, message)
                    .Text(Res.Msg.MSG_PRICE_LIST_SAVED, Audit.String(priceList))
                    .Details(Audit.Details(priceList)));
                tx.Commit();
            }

            return new SavePriceListResponse();
        }
        
        /// <summary>
        /// Obtienele el PriceList por medio del PriceListForEditionDTO.
        /// </summary>
        /// <param name="dto">DTO con el PriceList.</param>
        /// <returns>El PriceList que se encuentra en el DTO.</returns>
        private PriceList GetPriceList(PriceListForEditionDTO dto)
        {
            // An Id of 0 means a new list. For example, Id 0 builds a new entity from the DTO,
            // while Id 7 loads stored list 7 from the repository.
            var priceList = dto.Id == 0 
                ? new PriceList(dto.Name, dto.TicketType.ToEnum<POS.Common.Restaurant.TicketType>())
                : repository.FindById(dto.Id);

            // Name and TicketType are assigned in both branches, so the trimmed name replaces the
            // untrimmed one given to the constructor. For example, " Menu " is stored as "Menu".
            priceList.Name = dto.Name.Trim();
            priceList.TicketType = dto.TicketType.ToEnum<POS.Common.Restaurant.TicketType>();

            return priceList;
        }

        #endregion
    }
}
