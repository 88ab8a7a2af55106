/*
 * Deletes one product by id and then registers an audit event of type Pos_ProductDelete, whose
 * text includes a string form of the deleted product. It runs as the Process override of the
 * AutoCommitMessageHandler base and returns an empty DeleteProductResponse.
 */
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Products
{
    public class DeleteProductHandler : AutoCommitMessageHandler<DeleteProductRequest>
    {
        private readonly IProductRepository productRepository;
        private readonly IAuditEventDAO auditory;

        public DeleteProductHandler(IProductRepository productRepository, IAuditEventDAO auditory)
        {
            this.productRepository = productRepository;
            this.auditory = auditory;
        }

        protected override Bus.Common.Messages.AbstractMessage Process(DeleteProductRequest message)
        {
            var product = productRepository.FindById(message.Id);
            productRepository.Delete(product);

            // The audit text uses the product object loaded before Delete, so its description is
            // built from data that is no longer in the repository.
            auditory.Register(
                Audit
                .Event(AuditEventType.Pos_ProductDelete, message)
                .Text(Res.Msg.MSG_PRODUCT_DELETED, Audit.String(product)));

            return new DeleteProductResponse();
        }
    }
}
