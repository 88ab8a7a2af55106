/*
 * Returns the enabled VAT rates as VatDTOs. All rates are read from the repository, disabled ones
 * are dropped, the rest are mapped, and the transaction is committed.
 */
using System.Linq;
using CALVILIO.POS.Server.Handlers.Common;

namespace CALVILIO.POS.Server.Handlers.Sales.Restaurant
{
    public class GetVatsHandler : AbstractMessageHandler<Bus.Sales.Restaurant.Messages.GetVatsRequest>
    {
        private readonly Domain.Repositories.IVatRepository vatRepository;
        private readonly Mappers.IMapper<Domain.Accounting.Vat, Bus.SystemManagement.DTOs.VatDTO> mapper;

        public GetVatsHandler(Domain.Repositories.IVatRepository vatRepository, Mappers.IMapper<Domain.Accounting.Vat, Bus.SystemManagement.DTOs.VatDTO> mapper)
        {
            this.vatRepository = vatRepository;
            this.mapper = mapper;
        }

        public override Bus.Common.Messages.AbstractMessage Handle(Bus.Sales.Restaurant.Messages.GetVatsRequest message)
        {
            using (var tx = Stack.Persistence.UnitOfWork.Current.BeginTransaction())
            {
                var vats = vatRepository.FindAll().Where(v => v.Enabled);
                var dtos = vats.Select(v => mapper.Map(v));
                // Where and Select are lazy; ToArray runs the filter and mapping here, while the
                // transaction is still open.
                var response = new Bus.Sales.Restaurant.Messages.GetVatsResponse { Vats = dtos.ToArray() };

                tx.Commit();
                return response;
            }
        }
    }
}
