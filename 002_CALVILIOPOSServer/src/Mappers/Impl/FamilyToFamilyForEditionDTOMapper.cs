/*
 * Builds the edit-screen model for one product family by joining the family's own fields with the
 * lists of choices the editor offers: all products, all major groups, all POS groups, and all
 * parent families except the family itself. Products come from the product loader as list DTOs and
 * are re-mapped into the in-group shape. The family's own products are picked from that same list
 * by comparing each product's family name with this family's name. Each nested object goes through
 * its injected mapper. Every repository and loader lookup runs again on each call to Map, so the
 * result reflects current data.
 */
using System.Linq;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.Repositories;
using CALVILIO.POS.Domain.Restaurant;
using CALVILIO.POS.Server.Services;
using CALVILIO.Stack;

namespace CALVILIO.POS.Server.Mappers.Impl {
    public class FamilyToFamilyForEditionDTOMapper : IMapper<Family, FamilyForEditionDTO> {

        private readonly IMapper<Family, FamilyInListDTO> familyMapper;
        private readonly IMapper<MajorGroup, MajorGroupInListDTO> majorGroupMapper;
        private readonly IMapper<CALVILIO.POS.Domain.Style, StyleForEditionDTO> styleMapper;
        private readonly IMapper<ProductInListDTO, ProductInGroupDTO> productInListMapper;
        private readonly IMapper<PosGroup, PosGroupInListDTO> posGroupMapper;
        private readonly IMajorGroupRepository majorGroupRepository;
        private readonly IFamilyRepository familyRepository;
        private readonly IPosGroupRepository posGroupRepository;
        private readonly IProductLoader productLoader;

        public FamilyToFamilyForEditionDTOMapper(
            IMapper<CALVILIO.POS.Domain.Style, StyleForEditionDTO> styleMapper,
            IMapper<MajorGroup, MajorGroupInListDTO> majorGroupMapper,
            IMajorGroupRepository majorGroupRepository,
            IProductLoader productLoader,
            IMapper<ProductInListDTO, ProductInGroupDTO> productInListMapper,
            IFamilyRepository familyRepository,
            IMapper<Family, FamilyInListDTO> familyMapper,
            IMapper<PosGroup, PosGroupInListDTO> posGroupMapper, 
            IPosGroupRepository posGroupRepository)
        {
            this.majorGroupRepository = majorGroupRepository;
            this.familyMapper = familyMapper;
            this.posGroupMapper = posGroupMapper;
            this.posGroupRepository = posGroupRepository;
            this.familyRepository = familyRepository;
            this.productInListMapper = productInListMapper;
            this.productLoader = productLoader;
            this.majorGroupMapper = majorGroupMapper;
            this.styleMapper = styleMapper;
        }

        public FamilyForEditionDTO Map(Family source) {

            // The product list is read once and feeds both the full list and the family's subset.
            // Both Select queries are deferred and only run when ToArray is called in the object
            // initializer below.
            var products = productLoader.FindAll();

            var existingProducts = products.Select(product => productInListMapper.Map(product));
            // Membership is decided by name, not by Id. A product is included when its family name
            // equals source.Name, so two families with the same name would each list all products
            // carrying that name.
            var familyProducts =
                products.Where(product => product.Family == source.Name).Select(product => productInListMapper.Map(product));

            var existingPosGroups = posGroupRepository.FindAll().Select(x => posGroupMapper.Map(x)).ToArray();
            // Only the POS groups stored on the family itself. ValidForAllPosGroups is copied
            // separately, so the client receives both the flag and the explicit list.
            var validPosGroups = source.ValidPosGroups.Select(x => posGroupMapper.Map(x)).ToArray();

            // ExistingParentFamilies drops the family being edited by comparing Ids, so the editor
            // cannot offer a family as its own parent.
            return new FamilyForEditionDTO {
                Id = source.Id,
                Name = source.Name,
                Style = styleMapper.Map(source.Style),
                FamilyProducts = familyProducts.ToArray(),
                ExistingProducts = existingProducts.ToArray(),
                ShowInPos = source.ShowInPos,
                MajorGroup = majorGroupMapper.Map(source.MajorGroup),
                ExistingMajorGroups = majorGroupRepository.FindAll().Select(x => majorGroupMapper.Map(x)).ToArray(),
                ExistingParentFamilies = familyRepository.FindParents().Where(x => x.Id != source.Id).Select(x => familyMapper.Map(x)).ToArray(),
                ParentFamily = familyMapper.Map(source.ParentFamily),
                ExistingPosGroups = existingPosGroups,
                ValidForAllPosGroups = source.ValidForAllPosGroups,
                ValidPosGroups = validPosGroups

            };
        }

    }

}
