/*
 * Validates a series edit form and returns every problem found as notification messages rather
 * than rejecting the request. The name is checked first: a blank name or one already used by
 * another series yields one message for the "Name" property. The next number is then checked on
 * its own against the highest number already issued for that series name. All messages go into a
 * single response, so the client can show all errors at once.
 */
using System;
using System.Collections.Generic;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Common.Localization.Res;
using System.Linq;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Series
{
    public class ValidateSerieHandler : Common.AutoCommitMessageHandler<ValidateSerieRequest>
    {
        private readonly ISerieRepository repository;

        public ValidateSerieHandler(ISerieRepository repository)
        {
            this.repository = repository;
        }

        /// <summary>
        /// Builds the message list step by step, and the response always wraps it, even when empty;
        /// an empty array means the data is valid.
        /// </summary>
        protected override Bus.Common.Messages.AbstractMessage Process(ValidateSerieRequest request)
        {
            List<NotificationMessageDTO> list = new List<NotificationMessageDTO>();
            if ( string.IsNullOrEmpty( request.Data.Name.Trim() ) )
            {
                list.Add(new NotificationMessageDTO()
                {
                    PropertyName = "Name",
                    MessageText = Localize.Text(Msg.MSG_SERIE_NAME_SHOULD_NOT_BE_EMPTY)
                });
            }
            else if ( NameIsDuplicated(request.Data) )
            {
                list.Add(new NotificationMessageDTO()
                {
                    PropertyName = "Name",
                    MessageText = Localize.Text(Msg.MSG_SERIE_NAME_SHOULD_BE_UNIQUE)
                });
            }

            // Runs whatever the name check found; for example, if the highest existing number is
            // 120, a NewNextNumber of 120 is reported and 121 passes.
            var maxNumber = repository.GetMaxExistingNumber( request.Data.Name );
            if ( request.Data.NewNextNumber <= maxNumber )
            {
                list.Add( new NotificationMessageDTO()
                {
                    PropertyName = "NewNextNumber",
                    MessageText = Localize.Text( Msg.MSG_SERIE_NEXT_NUMBER_SHOULD_BE_GREATER_THAN_CURRENT_NUMBER, maxNumber )
                } );
            }

            return new ValidateSerieResponse { Notification = new NotificationDTO { Messages = list.ToArray() } };
        }

        /// <summary>
        /// A name counts as duplicated when another series, with a different Id, has the same name
        /// ignoring case after the DTO name is trimmed; for example, " Main " matches an existing
        /// "main" unless that series is the one being edited.
        /// </summary>
        private bool NameIsDuplicated( SerieForEditionDTO dto )
        {
            var series = repository.FindAll();
            return series.Any( s => s.Name.ToLower() == dto.Name.Trim().ToLower() && !(s.Id == dto.Id) );
        }
    }
}
