/*
 * Declares a provider that returns products for a scale counter and hands back the invalid
 * products through an out parameter.
 */
using System.Collections.Generic;
using CALVILIO.POS.Domain.Catalogue;
using CALVILIO.POS.Domain.ScaleSystem;

namespace CALVILIO.POS.Server.ScaleSystem {
    public interface IScaleSystemDataProvider {
        IEnumerable<Product> GetProductsFor(ScaleCounter counter, out IEnumerable<Product> invalidProducts);
    }
}
