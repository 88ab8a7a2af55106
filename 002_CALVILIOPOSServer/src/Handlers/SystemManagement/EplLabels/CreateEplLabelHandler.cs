/*
 * Returns the edition DTO of a brand-new, empty EPL label so the client can start a new one;
 * nothing is loaded or saved.
 */
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Domain.Printing.Labels;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Mappers;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.EplLabels
{
    public class CreateEplLabelHandler : AutoCommitMessageHandler<CreateEplLabelsRequest>
    {
        private readonly IMapper<EplLabel, EplLabelForEditionDTO> mapper;

        public CreateEplLabelHandler(IMapper<EplLabel, EplLabelForEditionDTO> mapper)
        {
            this.mapper = mapper;
        }

        /// <summary>
        /// Handle does not call Process. It wraps the mapping in a transaction it opens and commits
        /// itself, while Process builds the same response without a transaction.
        /// </summary>
        public override AbstractMessage Handle(CreateEplLabelsRequest message)
        {
            using (IGenericTransaction transaction = UnitOfWork.Current.BeginTransaction())
            {
                var eplLabel = mapper.Map(new EplLabel());
                transaction.Commit();
                return new CreateEplTemplateResponse {Data = eplLabel};
            }
        }

        protected override AbstractMessage Process(CreateEplLabelsRequest request)
        {
            return new CreateEplTemplateResponse {Data = mapper.Map(new EplLabel())};
        }
    }
}
