/*
 * Checks a supplier edition DTO before it is saved and reports every problem found, not just the
 * first. The CIF checks run first, then the fiscal name checks. Each failed check adds a
 * NotificationMessageDTO keyed by property name, and an empty message array means the data passed.
 * Uniqueness is tested by loading all suppliers and comparing case-insensitively. The supplier
 * whose id equals the DTO id is skipped, so re-saving an existing supplier does not clash with
 * itself.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.Stack.Persistence;
using System.Collections.Generic;
using System.Linq;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Suppliers
{
    public class ValidateSupplierHandler : AbstractMessageHandler<ValidateSupplierRequest>
    {
        public const string MSG_FISCALNAME_MUST_NOT_BE_EMPTY = "El nombre fiscal no puede ser vacío";
        public const string MSG_FISCALNAME_MUST_BE_UNIQUE = "Ya existe un proveedor con ese nombre. Debe introducir un nombre diferente para este proveedor.";

        private readonly ISupplierRepository repository;

        public ValidateSupplierHandler(ISupplierRepository repository)
        {
            this.repository = repository;
        }

        public override AbstractMessage Handle(ValidateSupplierRequest request)
        {
            using (var transaction = UnitOfWork.Current.BeginTransaction())
            {
                var messages = new List<NotificationMessageDTO>();

                // This order fixes the order of the result: CIF messages always come before fiscal
                // name messages.
                ValidateCif(request.Data, messages);
                ValidateFiscalName(request.Data,messages);
                var response = new ValidateSupplierResponse { Notification = new NotificationDTO { Messages = messages.ToArray() } };

                transaction.Commit();
                return response;
            }
        }

        private void ValidateFiscalName(SupplierForEditionDTO data, ICollection<NotificationMessageDTO> messages)
        {
            // Only the request value is trimmed, so a whitespace-only name counts as empty. The
            // emptiness and uniqueness checks both run, so one field can yield two messages.
            if (string.IsNullOrEmpty(data.FiscalName.Trim()))
            {
                messages.Add(new NotificationMessageDTO{PropertyName = "FiscalName" , MessageText = Localize.Text(Res.Msg.MSG_FISCALNAME_MUST_NOT_BE_EMPTY)});
            }

            // Stored names are lowercased but not trimmed, while the request name is both trimmed
            // and lowercased. For example, a DTO name of " Acme " matches a stored "acme" but not
            // a stored "acme ". With DTO Id 7, stored supplier 7 is skipped, so saving supplier 7
            // with its own name passes.
            if (repository
                .FindAll()
                .Any(s => s.FiscalName.ToLower() == data.FiscalName.Trim().ToLower() && s.Id != data.Id))
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "FiscalName",
                    MessageText =
                        Localize.Text(Res.Msg.MSG_FISCALNAME_MUST_BE_UNIQUE)
                });
            }          

        }
        private void ValidateCif(SupplierForEditionDTO data, ICollection<NotificationMessageDTO> messages)
        {
            // A null CIF becomes an empty string first, so a null, empty or blank CIF all produce
            // the same message.
            if (string.IsNullOrEmpty((data.Cif ?? "").Trim()))
            {
                messages.Add(new NotificationMessageDTO{PropertyName = "Cif" , MessageText = Localize.Text(Res.Msg.MSG_CIF_CANNOT_BE_EMPTY)});
            }

            // Null CIFs on both sides become empty strings. An empty request CIF therefore matches
            // any other stored supplier without a CIF, and that adds the uniqueness message next
            // to the empty-CIF one.
            if (repository
                .FindAll()
                .Any(s => (s.Cif ?? "").ToLower() == (data.Cif ?? "").Trim().ToLower() && s.Id != data.Id))
            {
                messages.Add(new NotificationMessageDTO
                {
                    PropertyName = "Cif",
                    MessageText =
                        Localize.Text(Res.Msg.MSG_SUPPLIER_CIF_MUST_BE_UNIQUE)
                });
            }
        }
    }
}
