/*
 * Creates or updates a category from an edit DTO and rewrites which products belong to it, all in
 * one transaction. GetCategory either builds a new Category for id 0 or loads the existing one. It
 * then copies the name, visibility, style and POS group settings onto it. Handle then detaches the
 * category from every product that has it and attaches it to the products listed in the DTO.
 * Finally it saves the category and registers an audit event with its product list.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;
using Res = CALVILIO.POS.Common.Localization.Res.Msg;
using CALVILIO.POS.Common;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Categories
{
    public class SaveCategoryHandler : AbstractMessageHandler<SaveCategoryRequest>
    {
        private readonly ICategoryRepository repository;
        private readonly IAuditEventDAO auditory;
        private readonly IProductRepository productRepository;
        private readonly IStyleService styleService;
        private readonly IPosGroupRepository posGroupRepository;

        public SaveCategoryHandler(
            ICategoryRepository repository,
            IAuditEventDAO auditory,
            IProductRepository productRepository,
            IStyleService styleService,
            IPosGroupRepository posGroupRepository)
        {
            this.repository = repository;
            this.styleService = styleService;
            this.posGroupRepository = posGroupRepository;
            this.productRepository = productRepository;
            this.auditory = auditory;
        }

        public override AbstractMessage Handle(SaveCategoryRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var category = GetCategory(message.Data);

                // Remove all the current associations between products and this category.
                var currentProducts = productRepository.FindByCategory(category);
                // Removing from all current products and re-adding from the DTO replaces the set:
                // with current {A, B} and DTO {B, C}, A loses the category, B keeps it and C gains
                // it.
                foreach (var product in currentProducts)
                    product.RemoveCategory(category);

                // Refresh associations with the products using the list provided in dto.
                var productList = message.Data.Products.Select(p => productRepository.Load(p.Id));
                foreach (var product in productList)
                    product.AddCategory(category);

                repository.Save(category);

                auditory.Register(Audit.Event(AuditEventType.GenericSave, message)
                    .Text(Res.MSG_CATEGORY_SAVED, Audit.String(category))
                    .Details(Audit.Details(category, productList)));

                tx.Commit();
            }

            return new SaveCategoryResponse();
        }

        private Category GetCategory(CategoryForEditionDTO dto)
        {
            // Id 0 marks a new category; any other id is looked up as an existing one.
            Category category = dto.Id == 0 ? new Category() : repository.FindById(dto.Id);

            category.Name = dto.Name.Trim();
            category.ShowInPos = dto.ShowInPos;
            styleService.Synchronize(dto.Style, category.Style);
            category.ValidForAllPosGroups = dto.ValidForAllPosGroups;
            // Groups are cleared and refilled from the DTO ids, so any group missing from the DTO
            // is dropped.
            category.ClearGroups();
            category.AddGroups(dto.ValidPosGroups.Select(x => posGroupRepository.FindById(x.Id)));

            return category;
        }
    }
}
