/*
 * Lists all stored EPL labels as id and name pairs, reading them inside a transaction that is
 * committed before the response is returned.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Printing.Labels;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.EplLabels
{
    public class GetAllEplLabelsHandler : AbstractMessageHandler<GetAllEplLabelsRequest>
    {
        private readonly IEplLabelRepository repository;

        public GetAllEplLabelsHandler(IEplLabelRepository repository)
        {
            this.repository = repository;
        }

        public override AbstractMessage Handle(GetAllEplLabelsRequest message)
        {
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                // Projects straight to list DTOs without a mapper, carrying only Id and Name.
                var dto = this.repository.FindAll().Select(template => new Bus.SystemManagement.DTOs.EplLabelInListDTO {Id = template.Id, Name = template.Name});
                // Select is lazy, so ToArray has to run here, before Commit and the end of the
                // using block, for the repository read to happen inside the transaction.
                var response = new GetAllEplLabelsResponse {All = dto.ToArray()};
                transaction.Commit();
                return response;
            }
        }
    }
}
