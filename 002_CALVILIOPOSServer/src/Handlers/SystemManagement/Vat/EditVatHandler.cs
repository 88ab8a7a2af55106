/*
 * Loads all VAT entries and returns them as a fixed ten-slot collection for editing, filling Vat1
 * to Vat10 from the first ten entries in the repository's order. SaveVatHandler writes the edited
 * slots back by the same positions, so both handlers depend on FindAll returning the entries in a
 * stable order.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Accounting;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Vat
{
    public class EditVatHandler : AbstractMessageHandler<EditVatRequest>
    {
        private readonly IVatRepository repository;
        private readonly IMapper<CALVILIO.POS.Domain.Accounting.Vat, VatDTO> mapper;

        public EditVatHandler(IVatRepository repository, IMapper<CALVILIO.POS.Domain.Accounting.Vat, VatDTO> mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        public override AbstractMessage Handle(EditVatRequest message)
        {
            // The mapping runs inside the transaction and finishes with ToArray before Commit.
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                var vats = repository.FindAll();
                // The array needs at least ten entries: with fewer, indexing throws
                // IndexOutOfRangeException before Commit; entries after the tenth are left out of
                // the collection.
                VatDTO[] array = vats.Select(vat => mapper.Map(vat)).ToArray();
                VatCollectionDTO collection = new VatCollectionDTO
                                                  {
                                                      Vat1 = array[0],
                                                      Vat2 = array[1],
                                                      Vat3 = array[2],
                                                      Vat4 = array[3],
                                                      Vat5 = array[4],
                                                      Vat6 = array[5],
                                                      Vat7 = array[6],
                                                      Vat8 = array[7],
                                                      Vat9 = array[8],
                                                      Vat10 = array[9]
                                                  };
                transaction.Commit();
                return new EditVatResponse { Data = collection };
            }
        }
    }
}
