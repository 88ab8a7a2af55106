/*
 * Deletes a category by id after detaching it from every product that references it, then
 * registers an audit event naming the deleted category.
 */
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using Res = CALVILIO.POS.Common.Localization.Res.Msg;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Categories
{
    public class DeleteCategoryHandler : AutoCommitMessageHandler<DeleteCategoryRequest>
    {
        private readonly ICategoryRepository repository;
        private readonly IProductRepository productRepository;
        private readonly IAuditEventDAO auditory;

        public DeleteCategoryHandler(
            ICategoryRepository repository,
            IAuditEventDAO auditory,
            IProductRepository productRepository)
        {
            this.repository = repository;
            this.productRepository = productRepository;
            this.auditory = auditory;
        }

        /// <summary>
        /// This method opens no transaction; Process is the hook of the AutoCommitMessageHandler
        /// base, used here instead of overriding Handle.
        /// </summary>
        protected override AbstractMessage Process(DeleteCategoryRequest request)
        {
            var category = repository.FindById(request.Id);
            // Products are detached first so that no product is left pointing at a category that
            // has just been deleted.
            productRepository.FindByCategory(category).Each(x => x.RemoveCategory(category));

            repository.Delete(category);

            // The audit text is built from the category object still held in memory after the
            // delete call.
            auditory.Register(
                 Audit.Event(AuditEventType.GenericDelete, request)
                     .Text(Res.MSG_CATEGORY_DELETED, Audit.String(category)));

            return new DeleteCategoryResponse();
        }
    }
}
