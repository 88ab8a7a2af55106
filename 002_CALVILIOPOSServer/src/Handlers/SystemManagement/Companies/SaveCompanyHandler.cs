/*
 * Updates the single company record from a DTO and audits the change. GetCompany loads the
 * existing company, maps the address DTO to a domain Address and copies the trimmed text fields
 * onto it. Handle then passes the company to UpdateExisting, registers an edit audit event with
 * the company details and commits.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Companies
{
    public class SaveCompanyHandler : AbstractMessageHandler<SaveCompanyRequest>
    {
        private readonly ICompanyRepository repository;
        private readonly IAuditEventDAO auditory;
        private readonly IMapper<AddressDTO, Address> mapper;

        public SaveCompanyHandler(ICompanyRepository repository, IAuditEventDAO auditory, IMapper<AddressDTO, Address> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
            this.auditory = auditory;
        }

        public override AbstractMessage Handle(SaveCompanyRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var company = GetCompany(message.Data);
                // UpdateExisting fits here because the company always comes from Get and is never
                // created in this handler.
                repository.UpdateExisting(company);

                auditory.Register(
                     Audit.Event(AuditEventType.GenericEdit, message)
                         .Text(Res.Msg.MSG_COMPANY_UPDATED, Audit.String(company))
                         .Details(Audit.Details(company)));
                tx.Commit();
            }

            return new SaveCompanyResponse();
        }

        private Company GetCompany(CompanyDTO dto)
        {
            // The existing record is loaded and changed in place, so any field not copied below
            // keeps its stored value.
            var company = repository.Get();
            
            // The mapper converts from DTO to domain, and its result replaces the company's
            // Address.
            company.Address = mapper.Map(dto.Address);
            // Each text field is trimmed, so " Shop " is stored as "Shop".
            company.BusinessName = dto.BusinessName.Trim();
            company.Cif = dto.Cif.Trim();
            company.Email = dto.Email.Trim();
            company.FiscalName = dto.FiscalName.Trim();
            company.Telephone = dto.Telephone.Trim();
            company.Web = dto.Web.Trim();

            return company;
        }
    }
}
