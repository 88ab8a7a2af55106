/*
 * Validates a warehouse edit form and returns the problems as notification messages inside a
 * transaction that this handler opens and commits itself. Only the name is checked: it must not be
 * blank, and no other warehouse may have the same name, ignoring case. An empty message array in
 * the response means the data passed.
 */
using System.Collections.Generic;
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Warehouses
{
    public class ValidateWarehouseHandler : Common.AbstractMessageHandler<ValidateWarehouseRequest>
    {
        private readonly IWarehouseRepository repository;

        public ValidateWarehouseHandler( 
            IWarehouseRepository repository)
        {
            this.repository = repository;
        }

        /// <summary>
        /// Builds the response inside the transaction and commits before returning; the using block
        /// disposes the transaction whether or not validation throws.
        /// </summary>
        public override AbstractMessage Handle( ValidateWarehouseRequest request )
        {
            using ( var tx = UnitOfWork.Current.BeginTransaction() )
            {
                var list = new List<NotificationMessageDTO>();
                ValidateName( request.Data, list );

                var resp = new ValidateWarehouseResponse {
                    Notification = new NotificationDTO { Messages = list.ToArray() }
                };

                tx.Commit();

                return resp;
            }
        }

        /// <summary>
        /// Adds messages to the collection passed in instead of returning them, so further checks
        /// could add to the same list.
        /// </summary>
        private void ValidateName( WarehouseForEditionDTO data, ICollection<NotificationMessageDTO> messages )
        {
            // The blank check and the uniqueness check are separate ifs, so both run on every call
            // and one request can collect two "Name" messages.
            if ( string.IsNullOrEmpty( data.Name.Trim() ) )
            {
                messages.Add( new NotificationMessageDTO() {
                    PropertyName = "Name",
                    MessageText = Localize.Text( Msg.MSG_NAME_MUST_NOT_BE_EMPTY )
                } );
            }

            // Compares the trimmed, lower-cased input with each stored name lower-cased, skipping
            // the warehouse with the same Id; for example, editing warehouse 5 as "North " clashes
            // with warehouse 7 named "north", but not with warehouse 5 itself.
            if ( repository.FindAll().Any( s => s.Name.ToLower() == data.Name.Trim().ToLower() && ( s.Id != data.Id ) ) )
            {
                messages.Add( new NotificationMessageDTO() {
                    PropertyName = "Name",
                    MessageText = Localize.Text( Msg.MSG_WAREHOUSE_NAME_MUST_BE_UNIQUE, data.Name.Trim() )
                } );
            }
        }
    }
}
