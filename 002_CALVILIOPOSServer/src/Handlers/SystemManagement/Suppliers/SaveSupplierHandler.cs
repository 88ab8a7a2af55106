/*
 * Saves a supplier from its edition DTO and audits the change. GetSupplier either creates a
 * supplier or loads the stored one, then copies the DTO's values onto it. Handle saves the
 * supplier and registers an audit event carrying its description and details. Both happen before
 * the transaction is committed.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Domain.Warehouse;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Suppliers
{
    public class SaveSupplierHandler : AbstractMessageHandler<SaveSupplierRequest>
    {
        private readonly IMapper<AddressDTO, Address> addressMapper;
        private readonly ISupplierRepository repository;
        private readonly IAuditEventDAO auditory;

        public SaveSupplierHandler(IMapper<AddressDTO, Address> addressMapper, ISupplierRepository repository, IAuditEventDAO auditory)
        {
            this.addressMapper = addressMapper;
            this.repository = repository;
            this.auditory = auditory;
        }

        public override AbstractMessage Handle(SaveSupplierRequest message)
        {
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                Supplier supplier = GetSupplier(message.Data);

                repository.Save(supplier);

                auditory.Register(Audit.Event(AuditEventType.SuppliersSave, message).Text(Msg.MSG_SUPPLIER_SAVED, Audit.String(supplier)).Details(Audit.Details(supplier)));

                transaction.Commit();

                return new SaveSupplierResponse();
            }
        }

        private Supplier GetSupplier(SupplierForEditionDTO dto)
        {
            // An Id of 0 marks a new supplier. Any other Id loads the existing supplier, so its
            // other fields are kept and only the ones listed below are overwritten.
            Supplier supplier = dto.Id == 0 ? new Supplier() : repository.FindById(dto.Id);
            // Every text field is trimmed, so "  abc  " is stored as "abc". Each of these DTO
            // strings must be non-null, because calling Trim on null throws a
            // NullReferenceException.
            supplier.BusinessName = dto.BusinessName.Trim();
            supplier.Cif = dto.Cif.Trim();
            supplier.ContactPerson = dto.ContactPerson.Trim();
            supplier.Email = dto.Email.Trim();
            supplier.FiscalName = dto.FiscalName.Trim();
            supplier.Telephone = dto.Telephone.Trim();
            supplier.Web = dto.Web.Trim();
            supplier.Address = addressMapper.Map(dto.Address);
            supplier.ApplySurcharge = dto.ApplySurcharge;
            return supplier;
        }
    }
}
