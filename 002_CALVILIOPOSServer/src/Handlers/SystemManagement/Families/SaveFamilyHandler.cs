/*
 * Saves a family from the edition DTO. GetFamily creates or loads the family and copies over the
 * name, the ShowInPos flag, the parent, the major group, the POS groups and the style. Handle then
 * replaces the family's product membership and registers an audit event with the family and its
 * new products. Everything runs in one transaction that is committed at the end. An Id of 0 means
 * a new family, which is how copies from DuplicateFamilyHandler become new records.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.Messages;
using CALVILIO.POS.Bus.Security.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack.Persistence;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Families
{
    [Handler]
    public class SaveFamilyHandler : AbstractMessageHandler<SaveFamilyRequest>
    {
        private readonly IFamilyRepository repository;
        private readonly IAuditEventDAO auditory;
        private readonly IProductRepository productRepository;
        private readonly IStyleService styleService;
        private readonly IMajorGroupRepository majorGroupRepository;
        /// <summary>
        /// GetFamily uses this for the parent lookup and uses repository for the family being
        /// saved.
        /// </summary>
        private readonly IFamilyRepository familyRepository;
        private readonly IPosGroupRepository posGroupRepository;

        public SaveFamilyHandler(IFamilyRepository repository,
            IAuditEventDAO auditory,
            IProductRepository productRepository,
            IStyleService styleService,
            IMajorGroupRepository majorGroupRepository,
            IFamilyRepository familyRepository,
            IPosGroupRepository posGroupRepository)
        {
            this.repository = repository;
            this.familyRepository = familyRepository;
            this.posGroupRepository = posGroupRepository;
            this.majorGroupRepository = majorGroupRepository;
            this.styleService = styleService;
            this.productRepository = productRepository;
            this.auditory = auditory;
        }

        public override AbstractMessage Handle(SaveFamilyRequest message)
        {
            using (var tx = UnitOfWork.Current.BeginTransaction())
            {
                var family = GetFamily(message.Data);
                var products = productRepository.FindByFamily(family);
                // All current members are detached first, so products left out of the DTO end up
                // with no family. For example, with stored members A and B and a DTO listing B and
                // C, A is left with Family null while B and C point to this family.
                foreach (var product in products)
                {
                    product.Family = null;
                }
                var familyProducts = message.Data.FamilyProducts;
                // This is a deferred query: each enumeration, including the loop below, calls Load
                // for every listed id.
                var newProducts = familyProducts.Select(p => productRepository.Load(p.Id));
                foreach (var product in newProducts)
                {
                    product.Family = family;
                }
                auditory.Register(
                        Audit.Event(AuditEventType.FamilySaved, message).Text(Res.Msg.MSG_FAMILY_SAVED, Audit.String(family))
                            .Details(Audit.Details(family, newProducts)));
                tx.Commit();
            }

            return new SaveFamilyResponse();
        }

        private Family GetFamily(FamilyForEditionDTO dto)
        {
            // The expression gives a new family (Id 0) exactly when dto.Id is 0, so only new
            // families reach repository.Save. They are saved before their fields are set, and the
            // later changes are made on that same object.
            var family = dto.Id == 0 ? new Family() : repository.FindById(dto.Id);
            if(family.Id == 0)
            {
                repository.Save(family);
            }
            family.Name = dto.Name.Trim();
            family.ShowInPos = dto.ShowInPos;

            // When a parent is chosen, the major group comes from the parent and the DTO's
            // MajorGroup is ignored. A parent without one gives MajorGroup.Null.
            if (dto.ParentFamily.Id != 0)
            {
                family.ParentFamily = familyRepository.FindById(dto.ParentFamily.Id);
                family.MajorGroup = family.ParentFamily.MajorGroup ?? MajorGroup.Null;
            }
            else
            {
                // Null objects (Family.Null, MajorGroup.Null) are stored instead of null.
                // ValidateFamilyHandler relies on this when it reads ParentFamily.Id.
                family.ParentFamily = Family.Null; 
                family.MajorGroup = dto.MajorGroup.Id == 0 ? MajorGroup.Null : majorGroupRepository.FindById(dto.MajorGroup.Id);
            }

            family.ValidForAllPosGroups = dto.ValidForAllPosGroups;
            // Clearing before adding replaces the POS group set instead of merging into it.
            family.ClearGroups();
            family.AddGroups(dto.ValidPosGroups.Select(x => posGroupRepository.FindById(x.Id)));
            styleService.Synchronize(dto.Style, family.Style);

            return family;
        }
    }
}
