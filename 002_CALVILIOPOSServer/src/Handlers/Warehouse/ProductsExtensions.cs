/*
 * Helpers the import handlers use to match a file line to a product and, for products sold by size
 * and color, to that line's size and color. FindByBarcodeOrId searches by barcode when one is
 * given and otherwise by id. TryGetSizeAndColor first tries the product's size-and-color barcodes
 * and then falls back to the line's description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALVILIO.Common.DBC;
using CALVILIO.POS.Domain.Catalogue;

namespace CALVILIO.POS.Server.Handlers.Warehouse
{
  public static class ProductsExtensions
  {
    public static Product FindByBarcodeOrId(this IEnumerable<Product> products, string anyBarcode, int productId)
    {
      // A non-empty barcode decides the match and the id is then ignored. Null is returned when no
      // product matches.
      return string.IsNullOrEmpty(anyBarcode)
               ? products.FirstOrDefault(x => x.Id == productId)
               : products.FirstOrDefault(x => x.HasBarcode(anyBarcode));
    }

    public static bool TryGetSizeAndColor(this Product product, string barcode, string description, 
      out Size size, out Color color)
    {
      // Precondition: the product must be sold by size and color.
      Check.Require(product.IsSoldBySizeAndColor, "El producto debe llevar talla y color");

      var pair = product.GetSizingAndColorBarcodes()
        .FirstOrDefault(x => string.Equals(x.Value, barcode, StringComparison.InvariantCultureIgnoreCase));

      if (pair != null)
      {
        size = pair.Size;
        color = pair.Color;
        return true;
      }

      // Fallback: each "Size / Color" name pair is tried as a suffix of the description, colors in
      // the outer loop, and the first match wins. With sizes M and L and the color Red, a
      // description ending in "L / Red" yields L and Red. This comparison is case-sensitive,
      // unlike the barcode comparison above.
      foreach (var c in product.ColorGroup.GetValues())
      {
        foreach (var s in product.SizeGroup.GetValues())
        {
          var sizeColor = string.Format("{0} / {1}", s.Name, c.Name);
          if (description.EndsWith(sizeColor))
          {
            size = s;
            color = c;
            return true;
          }
        }
      }

      // On failure the out parameters receive Size.Null and Color.Null.
      size = Size.Null;
      color = Color.Null;
      return false;
    }
  }
}
