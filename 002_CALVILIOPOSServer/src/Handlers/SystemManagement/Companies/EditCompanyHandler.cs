/*
 * Returns the company record as a DTO for editing; the repository's Get takes no id, so there is a
 * single company to read.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Companies
{
    public class EditCompanyHandler : AbstractMessageHandler<EditCompanyRequest>
    {
        private readonly ICompanyRepository repository;
        private readonly IMapper<Company, CompanyDTO> mapper;

        public EditCompanyHandler(ICompanyRepository repository, IMapper<Company, CompanyDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(EditCompanyRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var company = repository.Get();
                // Mapping runs before the commit, so the company is read while the transaction is
                // still open.
                var dto = mapper.Map(company);

                tx.Commit();
                return new EditCompanyResponse { Data = dto };
            }
        }
    }
}
