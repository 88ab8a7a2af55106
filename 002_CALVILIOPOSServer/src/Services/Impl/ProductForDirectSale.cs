using CALVILIO.Common;
using CALVILIO.POS.Common.Ordering;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Services.Impl
{
    /// <summary>
    /// Adaptador para mostrar simular un producto para venta directa como un producto de la familia
    /// raíz de ventas directas, con el fin de poder mostrarlo en el POS.
    /// </summary>
    public class ProductForDirectSale : IProductGroup
    {
        private readonly Product product;

        public ProductForDirectSale(Product product)
        {
            this.product = product;
        }

        public int Id
        {
            get { return product.Id; }
        }

        public Style Style
        {
            get { return product.Style; }
        }

        public string Name
        {
            get { return product.Name; }
        }

        string IStylable.Name
        {
            get { return Name; }
            // The setter ignores the value, so the product name cannot be changed through this
            // adapter.
            set { }
        }

        public ProductGroupType Type
        {
            get { return ProductGroupType.DirectSale; }
        }

        public bool ShowInPos
        {
            get { return true; }
        }

        /// <summary>
        /// It reports membership of every group, so the item appears in any POS group filter.
        /// </summary>
        public bool ContainsPosGroup(int groupId)
        {
            return true;
        }

        public bool IsDeleted
        {
            get { return product.IsDeleted; }
        }
    }
}
