/*
 * Checks a price list's proposed name before it is saved and returns any problems as notification
 * messages. Handle reads the edition DTO and loads every stored price list. It reports at most one
 * message, for the "Name" property, when the name is blank after trimming or equals a different
 * list's name ignoring case. The work runs in a transaction that is committed before the response
 * is returned. An empty Messages array means the name is acceptable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.PriceLists
{
    public class ValidatePriceListHandler:AbstractMessageHandler<ValidatePriceListRequest>
    {
        private readonly IPriceListRepository priceListRepository;

        public ValidatePriceListHandler(IPriceListRepository priceListRepository)
        {
            this.priceListRepository = priceListRepository;
        }

        #region Overrides of AbstractMessageHandler<ValidatePriceList>

        public override AbstractMessage Handle(ValidatePriceListRequest message)
        {
            using(IGenericTransaction tx = UnitOfWork.Current.BeginTransaction())
            {
                //El PriceListForDTO es obtenido del request.
                PriceListForEditionDTO dto = message.Data;
                // Messages are collected in a list and copied into the notification at the end, so
                // the client receives all findings in a single response.
                var messages = new List<NotificationMessageDTO>();

                NotificationDTO notification = new NotificationDTO();

                //Se guardan en una lista todos los priceLists existentes en la bd.
                IList<PriceList> priceLists = priceListRepository.FindAll();

                // Name must be non-null because Trim is called on it, and a name made only of
                // spaces counts as empty.
                if (string.IsNullOrEmpty(dto.Name.Trim()))
                {
                    messages.Add(new NotificationMessageDTO
                    {
                        PropertyName = "Name",
                        MessageText = Localize.Text(Res.Msg.MSG_PRICE_LIST_NAME_SHOULD_NOT_BE_EMPTY)
                    });
                }
                else if (priceLists.Any(n => n.Name.ToLower() == dto.Name.ToLower().Trim() && n.Id != dto.Id))
                {
                    // Both names are lowered and only the incoming one is trimmed. The test n.Id
                    // != dto.Id lets a list keep its own name: list 3 renamed from "Menu" to
                    // "MENU" passes, while a new list with Id 0 named "menu" is reported when
                    // stored list 3 is named "Menu".
                    messages.Add
                        (
                            new NotificationMessageDTO
                            {
                                PropertyName = "Name", 
                                MessageText = Localize.Text(Res.Msg.MSG_PRICE_LIST_NAME_SHOULD_BE_UNIQUE)}
                        );
                }

                //Se agrega la lista de mensajes a la notificacion.
                notification.Messages = messages.ToArray();
                
                // The notification is attached even when its array is empty, so callers test its
                // length rather than checking for null.
                var response = new ValidatePriceListResponse {Notification = notification};

                // Commit comes after the response is built and ends a transaction that only read
                // data.
                tx.Commit();

                return response;
            }
        }

        #endregion
    }
}
