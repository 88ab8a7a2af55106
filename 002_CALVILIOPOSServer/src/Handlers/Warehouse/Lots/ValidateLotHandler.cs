/*
 * Checks a lot before it is saved and returns a notification listing each problem, each tied to
 * the property the client should flag. It checks for an empty number, a missing product, another
 * lot with the same number for the same product, and a packing date later than the expiration
 * date. Every check runs and the messages accumulate. Invalid data produces messages rather than
 * exceptions, and an empty message array means the lot passed.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.Warehouse.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.Warehouse.Lots
{
  public class ValidateLotHandler : AutoCommitMessageHandler<ValidateLotRequest>
  {
    private readonly ILotSearchService service;

    public ValidateLotHandler(ILotSearchService service)
    {
      this.service = service;
    }

    protected override Bus.Common.Messages.AbstractMessage Process(ValidateLotRequest request)
    {
      var messages = new List<NotificationMessageDTO>();

      if (string.IsNullOrEmpty(request.Data.Number))
      {
        messages.Add(new NotificationMessageDTO()
                       {
                         MessageText = Localize.Text(Res.Msg.MSG_LOT_NUMBER_CANNOT_BE_EMPTY),
                         PropertyName = "Number"
                       });
      }

      if (request.Data.Product.Id == 0)
      {
        messages.Add(new NotificationMessageDTO()
        {
          MessageText = Localize.Text(Res.Msg.MSG_LOT_PRODUCT_CANNOT_BE_EMPTY),
          PropertyName = "Product"
        });
      }

      // The uniqueness lookup runs even when the number or product is empty. Matches that carry
      // the lot's own id are ignored so an existing lot can be saved again: editing lot 7 and
      // finding only lot 7 adds no message, but finding lot 9 does.
      var sameNumber = this.service.FindByExactNumber(request.Data.Number, request.Data.Product.Id);

      if (sameNumber.Any(x => x.Id != request.Data.Id))
      {
        messages.Add(new NotificationMessageDTO()
        {
          MessageText = Localize.Text(Res.Msg.MSG_LOT_NUMBER_AND_PRODUCT_MUST_BE_UNIQUE, request.Data.Product.Name),
          PropertyName = "Number"
        });
      }

      // Dates are compared only when both are controlled. Equal dates pass.
      if (request.Data.ControlExpirationDate && request.Data.ControlPackingDate
        && request.Data.PackingDate > request.Data.ExpirationDate)
      {
        messages.Add(new NotificationMessageDTO()
        {
          MessageText = Localize.Text(Res.Msg.MSG_LOT_EXPIRATION_DATE_MUST_BE_GREATER_OR_EQUAL_THAN_PACKING_DATE),
          PropertyName = "ExpirationDate"
        });
      }

      var response = new ValidateLotResponse
      {
        Notification = new NotificationDTO
        {
          Messages = messages.ToArray()
        }
      };

      return response;
    }
  }
}
