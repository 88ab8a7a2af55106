namespace CALVILIO.POS.Server.Mappers.Impl
{
    using CALVILIO.POS.Bus.Sales.Tickets.DTOs;
    using CALVILIO.POS.Bus.SystemManagement.DTOs;
    using CALVILIO.POS.Domain.Restaurant;

    /// <summary>The company to DTO mapper.</summary>
    public class CompanyToCompanyDTOMapper : IMapper<Company, CompanyDTO>
    {
        /// <summary>The mapper.</summary>
        private readonly IMapper<Address, AddressDTO> mapper;

        /// <summary>Initializes a new instance of the <see cref="CompanyToCompanyDTOMapper"/> class.</summary>
        /// <param name="mapper">The mapper.</param>
        public CompanyToCompanyDTOMapper(IMapper<Address, AddressDTO> mapper)
        {
            // Address mapping is delegated so every DTO carrying an address converts it the same
            // way.
            this.mapper = mapper;
        }

        /// <summary>Maps the specified source.</summary>
        /// <param name="source">The source.</param>
        /// <returns>A <see cref="CompanyDTO"/> instance.</returns>
        public CompanyDTO Map(Company source)
        {
            // The address goes through the injected mapper; every other field is copied as is.
            return new CompanyDTO
            {
                BusinessName = source.BusinessName, 
                FiscalName = source.FiscalName, 
                Cif = source.Cif, 
                Address = this.mapper.Map(source.Address), 
                Email = source.Email, 
                Id = source.Id, 
                Telephone = source.Telephone, 
                Web = source.Web
            };
        }
    }
}
