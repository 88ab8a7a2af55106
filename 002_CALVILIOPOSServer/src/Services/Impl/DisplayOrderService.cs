/*
 * Orders catalogue items for display using stored per-group priorities, and saves new orders from
 * client-sent sortable lists. The Sort methods fetch priority rows from the DAO for a POS group,
 * category or family. They then order the entities with a comparer keyed by a normalized type name
 * and id, and items with no stored row fall to the end. The Set methods turn an ordered list into
 * rows numbered from 1 and hand them to the DAO, so what is saved here drives the next Sort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.Common;
using CALVILIO.Common.DBC;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Bus.Common;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Common.Ordering;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Services.Impl
{
    public class DisplayOrderService : IDisplayOrderService
    {
        private readonly IDisplayOrderDAO displayOrderDAO;

        public DisplayOrderService(IDisplayOrderDAO displayOrderDAO)
        {
            this.displayOrderDAO = displayOrderDAO;
        }

        #region Get

        /// <summary> Ordena las familias. </summary>
        public IEnumerable<IProductGroup> SortProductGroups(int posGroupId, IEnumerable<IProductGroup> groups)
        {
            return Sort(groups.ToArray(), displayOrderDAO.GetProductGroupsItems(posGroupId));
        }

        /// <summary> Ordena los productos de la categoría. </summary>
        public IEnumerable<Product> SortCategoryProducts(int categoryId, IEnumerable<Product> products)
        {
            return Sort(products.ToArray(), displayOrderDAO.GetCategoryItems(categoryId));
        }

        /// <summary> Ordena los productos de la familia. </summary>
        public IEnumerable<T> SortFamilyProducts<T>(int familyId, IEnumerable<T> products) where T : class, IWithIdentity
        {
            return Sort(products.ToArray(), displayOrderDAO.GetFamilyItems(familyId));
        }

        /// <summary> Ordena los productos de un tipo del TPV. </summary>
        public IEnumerable<PricedProduct> SortProductGroupProducts(ProductGroupType type, int productGroupId,
            IEnumerable<PricedProduct> products)
        {
            // Only categories and families keep product priorities here; any other group type ends
            // in an ArgumentException.
            switch (type)
            {
                case ProductGroupType.Category:
                    return Sort(products.ToArray(), displayOrderDAO.GetCategoryItems(productGroupId));
                case ProductGroupType.Family:
                    return Sort(products.ToArray(), displayOrderDAO.GetFamilyItems(productGroupId));
                default:
                    throw new ArgumentException("El tipo {0} no se puede convertir a IProductGroup".FormatWith(type));
            }
        }

        #endregion

        #region Set

        public void SetProductsOf(IProductGroup group, IEnumerable<ISortableDTO> products)
        {
            // Only Family or Category groups meet this requirement, which is checked before any
            // index is built; the two ifs below then pick the matching DAO call.
            Check.Require(group is Family || group is Category, "De momento sólo se tratar con familias o categorías");
            // The list's own order becomes the priority, so the caller must pass products in the
            // desired display order.
            var indices = BuildIndexes(products);
            if (group is Family) displayOrderDAO.SetFamilyItems(group.Id, indices);
            if (group is Category) displayOrderDAO.SetCategoryItems(group.Id, indices);
        }

        public void SetProductGroups(int posGroupId, IEnumerable<ISortableDTO> productGroups)
        {
            var indices = BuildIndexes(productGroups);
            displayOrderDAO.SetProductGroupsItems(posGroupId, indices);
        }

        #endregion

        #region Funciones de soporte

        /// <summary>
        /// OrderBy is a stable sort, so input order only survives for entities that tie on
        /// priority, id and type name.
        /// </summary>
        public virtual IList<T> Sort<T>(IEnumerable<T> entities, IEnumerable<DisplayOrderDTO> indices)
            where T : class, IWithIdentity
        {
            var sortedEntities = entities.OrderBy(
                x => x,
                new Comparer<T>(indices))
                .ToList();
            return sortedEntities;
        }

        private class Comparer<T> : IComparer<T>
            where T : IWithIdentity
        {
            /// <summary>
            /// Maps the pair of common type name and id to its priority for constant-time lookups
            /// inside Compare.
            /// </summary>
            private readonly IDictionary<CacheKey, int> priorityCache;

            /// <summary>
            /// Keying on type name as well as id keeps rows for different kinds of entity with the
            /// same id distinct.
            /// </summary>
            private struct CacheKey
            {
                private readonly string type;
                private readonly int id;

                public CacheKey(string type, int id)
                {
                    this.type = type;
                    this.id = id;
                }

                public bool Equals(CacheKey other)
                {
                    return string.Equals(type, other.type) && id == other.id;
                }

                public override bool Equals(object obj)
                {
                    if (ReferenceEquals(null, obj)) return false;
                    return obj is CacheKey && Equals((CacheKey) obj);
                }

                public override int GetHashCode()
                {
                    return (type.GetHashCode()*397) ^ id;
                }
            }

            public Comparer(IEnumerable<DisplayOrderDTO> indices)
            {
                // ToDictionary throws ArgumentException if two rows share type name and id, so the
                // DAO must return each entity at most once.
                priorityCache = indices.ToDictionary(
                    x => new CacheKey(x.EntityTypeName, x.EntityId),
                    x => x.Priority);
            }

            /// <summary>
            /// Tie-break order for entities with the same priority and id: families first, products
            /// last.
            /// </summary>
            private readonly List<string> commonTypeOrder =
                new List<string> { "Family", "Category", "ProductForDirectSale", "Product" };

            public int Compare(T x, T y)
            {
                // With no stored order every pair compares equal, so the stable sort keeps the
                // input order.
                if (!priorityCache.Keys.Any())
                    return 0; // No hay ningún elemento

                var xTypeName = GetCommonTypeName(x.GetType());
                var yTypeName = GetCommonTypeName(y.GetType());

                int xPriority;
                // Entities without a row get int.MaxValue and sort after all ranked ones. Example:
                // with rows Family 7 → 1 and Product 3 → 2, an unranked Product 9 gets MaxValue
                // and comes third.
                if (!priorityCache.TryGetValue(new CacheKey(xTypeName, x.Id), out xPriority))
                    xPriority = int.MaxValue;
                int yPriority;
                if (!priorityCache.TryGetValue(new CacheKey(yTypeName, y.Id), out yPriority))
                    yPriority = int.MaxValue;
                var diffPriority = xPriority.CompareTo(yPriority);
                if (diffPriority != 0)
                    return diffPriority;

                // Unranked entities, which both hold MaxValue, end up in ascending id order.
                var idComparison = x.Id.CompareTo(y.Id);
                if (idComparison != 0)
                    return idComparison;

                // Same priority and id means different types. For example, an unranked Family 5
                // and Product 5 give indexes 0 and 3, which puts the family first.
                return commonTypeOrder.IndexOf(xTypeName).CompareTo(commonTypeOrder.IndexOf(yTypeName));
            }
        }

        private static string GetCommonTypeName(Type type)
        {
            // Folds concrete classes into the four names stored with priority rows.
            // ProductForDirectSale is tested before Product, so a type matching both maps to
            // ProductForDirectSale.
            if (type.IsAssignableTo<Family>() || type.IsAssignableTo<SubFamilyAsPricedProduct>()) return "Family";
            if (type.IsAssignableTo<Category>()) return "Category";
            if (type.IsAssignableTo<ProductForDirectSale>()) return "ProductForDirectSale";
            if (type.IsAssignableTo<Product>() || type.IsAssignableTo<PricedProduct>()) return "Product";

            // Any other entity type cannot be ranked and aborts the whole sort from inside
            // Compare.
            throw new ArgumentException(string.Format("El tipo {0} no se puede estandarizar", type.Name));
        }

        public virtual IList<DisplayOrderDTO> BuildIndexes<T>(IEnumerable<T> entities) where T : ISortableDTO
        {
            // Priorities are 1-based positions: three DTOs A, B and C become 1, 2 and 3.
            return entities.Select((x, n) => new DisplayOrderDTO
            {
                EntityTypeName = x.EntityTypeName,
                EntityId = x.EntityId,
                Priority = n + 1,
            }).ToList();
        }

        #endregion
    }
}
