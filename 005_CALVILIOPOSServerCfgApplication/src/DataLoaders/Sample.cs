/*
 * Builds a sample catalogue for a fashion store so the application can be tried out with realistic
 * data. It produces nine product families holding 92 localized products, four size groups and five
 * color groups, all gathered into one SampleData object. The property getter fills that object in
 * a fixed order. First the families are built as fluent chains. Then the size and color groups are
 * built as locals and stored on the data. Last, the groups are linked to the products of each
 * family by the family's position in the Families array, so Families must be set before that
 * linking step reads it.
 */
#region

using System.Drawing;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;

#endregion

namespace CALVILIO.POS.ServerCfgApplication.DataLoaders
{
    /// <summary>
    /// Hace una carga de datos de muestra para poder probar la aplicación.
    /// </summary>
    public partial class Sample : DataBuilder
    {
        /// <summary>
        /// Carga Data de productos de muestra para una tienda de moda.
        /// </summary>
        [LocalizableDescription("FASHIONSTORE_DATA_BUILDER")]
        public static SampleData FashionStore
        {
            // Nothing is cached: every read of FashionStore runs this body again and returns a new
            // SampleData with all 92 products and every group rebuilt. Every Localize.Text call
            // also runs at that moment rather than when the class loads. A caller that needs one
            // stable instance should keep the returned value.
            get
            {
                // Starts as an empty container and is filled in three assignments below: Families,
                // then SizeGroups, then ColorGroups. After that, the products inside Families are
                // linked to those groups.
                var data = new SampleData();

                // Each array element is a chain that starts with Family(name, Color.Yellow) and
                // appends one Product(name, Color.White, price, specialPrice) per product; the
                // element stored is whatever the whole chain returns. Product keys run on without
                // gaps across families: 12 + 11 + 10 + 7 + 17 + 7 + 8 + 12 + 8 = 92, from
                // PRODUCT_1 to PRODUCT_92. In the sixth family, Pack2x1 follows each Product call,
                // and in the ninth, Discount50 does, so each of those returns a value on which
                // Product can be called again. Array position matters, because the linking lines
                // near the end address families only by index.
                data.Families = new[]
                                    {
                                        Family(Localize.Text(Const.FASHION_STORE_FAMILY_1), Color.Yellow)

                                        // 12 productos precio normal
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_1), Color.White, price: 9.95M, specialPrice: 6.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_2), Color.White, price: 9.95M, specialPrice: 6.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_3), Color.White, price: 9.95M, specialPrice: 6.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_4), Color.White, price: 9.95M, specialPrice: 6.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_5), Color.White, price: 9.95M, specialPrice: 6.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_6), Color.White, price: 9.95M, specialPrice: 6.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_7), Color.White, price: 9.95M, specialPrice: 6.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_8), Color.White, price: 9.95M, specialPrice: 6.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_9), Color.White, price: 9.95M, specialPrice: 6.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_10), Color.White, price: 9.95M, specialPrice: 6.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_11), Color.White, price: 9.95M, specialPrice: 6.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_12), Color.White, price: 9.95M, specialPrice: 6.95M),

                                        Family(Localize.Text(Const.FASHION_STORE_FAMILY_2), Color.Yellow)
        
                                        // 11 productos cost=14.95, price=9.95
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_13), Color.White, price: 14.95M, specialPrice: 9.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_14), Color.White, price: 14.95M, specialPrice: 9.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_15), Color.White, price: 14.95M, specialPrice: 9.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_16), Color.White, price: 14.95M, specialPrice: 9.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_17), Color.White, price: 14.95M, specialPrice: 9.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_18), Color.White, price: 14.95M, specialPrice: 9.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_19), Color.White, price: 14.95M, specialPrice: 9.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_20), Color.White, price: 14.95M, specialPrice: 9.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_21), Color.White, price: 14.95M, specialPrice: 9.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_22), Color.White, price: 14.95M, specialPrice: 9.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_23), Color.White, price: 14.95M, specialPrice: 9.95M),

                                        Family(Localize.Text(Const.FASHION_STORE_FAMILY_3), Color.Yellow)

                                        // 10 productos cost=10.50, price=7.00
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_24), Color.White, price: 10.5M, specialPrice: 7M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_25), Color.White, price: 10.5M, specialPrice: 7M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_26), Color.White, price: 10.5M, specialPrice: 7M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_27), Color.White, price: 10.5M, specialPrice: 7M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_28), Color.White, price: 10.5M, specialPrice: 7M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_29), Color.White, price: 10.5M, specialPrice: 7M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_30), Color.White, price: 10.5M, specialPrice: 7M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_31), Color.White, price: 10.5M, specialPrice: 7M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_32), Color.White, price: 10.5M, specialPrice: 7M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_33), Color.White, price: 10.5M, specialPrice: 7M),

                                        Family(Localize.Text(Const.FASHION_STORE_FAMILY_4), Color.Yellow)

                                        // 7 productos cost=19.95, price=12.50
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_34), Color.White, price: 19.95M, specialPrice: 12.5M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_35), Color.White, price: 19.95M, specialPrice: 12.5M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_36), Color.White, price: 19.95M, specialPrice: 12.5M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_37), Color.White, price: 19.95M, specialPrice: 12.5M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_38), Color.White, price: 19.95M, specialPrice: 12.5M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_39), Color.White, price: 19.95M, specialPrice: 12.5M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_40), Color.White, price: 19.95M, specialPrice: 18.5M),

                                        Family(Localize.Text(Const.FASHION_STORE_FAMILY_5), Color.Yellow)

                                        // 17 productos cost=7.50, price=4.00
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_41), Color.White, price: 7.5M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_42), Color.White, price: 7.5M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_43), Color.White, price: 7.5M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_44), Color.White, price: 7.5M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_45), Color.White, price: 7.5M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_46), Color.White, price: 7.5M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_47), Color.White, price: 7.5M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_48), Color.White, price: 7.5M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_49), Color.White, price: 7.5M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_50), Color.White, price: 7.5M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_51), Color.White, price: 7.5M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_52), Color.White, price: 7.5M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_53), Color.White, price: 7.5M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_54), Color.White, price: 7.5M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_55), Color.White, price: 7.5M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_56), Color.White, price: 7.5M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_57), Color.White, price: 7.5M, specialPrice: 4M),

                                        Family(Localize.Text(Const.FASHION_STORE_FAMILY_6), Color.Yellow)
        
                                        // 7 productos en pack 2x1, cost=45.00, price=31.00
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_58), Color.White, price: 45.00M, specialPrice: 31.00M)
                                            .Pack2x1()
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_59), Color.White, price: 45.00M, specialPrice: 31.00M)
                                            .Pack2x1()
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_60), Color.White, price: 45.00M, specialPrice: 31.00M)
                                            .Pack2x1()
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_61), Color.White, price: 45.00M, specialPrice: 31.00M)
                                            .Pack2x1()
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_62), Color.White, price: 45.00M, specialPrice: 31.00M)
                                            .Pack2x1()
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_63), Color.White, price: 45.00M, specialPrice: 31.00M)
                                            .Pack2x1()
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_64), Color.White, price: 45.00M, specialPrice: 31.00M)
                                            .Pack2x1(),

                                        Family(Localize.Text(Const.FASHION_STORE_FAMILY_7), Color.Yellow)

                                        // 8 productos cost=35.95, price=22.95
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_65), Color.White, price: 35.95M, specialPrice: 22.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_66), Color.White, price: 35.95M, specialPrice: 22.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_67), Color.White, price: 35.95M, specialPrice: 22.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_68), Color.White, price: 35.95M, specialPrice: 22.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_69), Color.White, price: 35.95M, specialPrice: 22.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_70), Color.White, price: 35.95M, specialPrice: 22.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_71), Color.White, price: 35.95M, specialPrice: 22.95M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_72), Color.White, price: 35.95M, specialPrice: 22.95M),

                                        Family(Localize.Text(Const.FASHION_STORE_FAMILY_8), Color.Yellow)

                                        // 12 productos cost=8.00, price=4.00
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_73), Color.White, price: 8M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_74), Color.White, price: 8M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_75), Color.White, price: 8M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_76), Color.White, price: 8M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_77), Color.White, price: 8M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_78), Color.White, price: 8M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_79), Color.White, price: 8M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_80), Color.White, price: 8M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_81), Color.White, price: 8M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_82), Color.White, price: 8M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_83), Color.White, price: 8M, specialPrice: 4M)
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_84), Color.White, price: 8M, specialPrice: 4M),

                                        Family(Localize.Text(Const.FASHION_STORE_FAMILY_9), Color.Yellow)

                                        // 8 productos con descuento del 50%
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_85), Color.White, price: 1M, specialPrice: 0.5M).Discount50()
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_86), Color.White, price: 2M, specialPrice: 1M).Discount50()
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_87), Color.White, price: 1M, specialPrice: 0.5M).Discount50()
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_88), Color.White, price: 1M, specialPrice: 0.5M).Discount50()
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_89), Color.White, price: 1M, specialPrice: 0.5M).Discount50()
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_90), Color.White, price: 2M, specialPrice: 1M).Discount50()
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_91), Color.White, price: 2M, specialPrice: 1M).Discount50()
                                        .Product(Localize.Text(Const.FASHION_STORE_PRODUCT_92), Color.White, price: 12M, specialPrice: 7M).Discount50()
                                    };


                // A group with a single size. Its one size text goes through Localize.Text, while
                // the sizes in the other three groups are literal strings that appear the same in
                // every language.
                var sgUnica = new SizeGroupData(Localize.Text(Const.FASHION_STORE_SIZE_GROUP_1))
                                .SetSizes(Localize.Text(Const.FASHION_STORE_SIZE_1));

                // Eight shoe sizes, 37 to 44 in steps of one. These are assigned below to the
                // families at index 2 and index 5.
                var sgZapatos = new SizeGroupData(Localize.Text(Const.FASHION_STORE_SIZE_GROUP_2))
                                    .SetSizes("37", "38", "39", "40", "41", "42", "43", "44");

                // Six letter sizes from XS to XXL. This group is shared by three families, at
                // indexes 0, 1 and 4.
                var sgSML = new SizeGroupData(Localize.Text(Const.FASHION_STORE_SIZE_GROUP_3))
                                    .SetSizes("XS", "S", "M", "L", "XL", "XXL");

                // Seven even sizes, 36 to 48 in steps of two. These are used by the families at
                // index 3 and index 6.
                var sgFaldaPantalon = new SizeGroupData(Localize.Text(Const.FASHION_STORE_SIZE_GROUP_4))
                                    .SetSizes("36", "38", "40", "42", "44", "46", "48");

                // The groups are first kept in local variables so that the same values can be
                // listed here in the data and also passed to the products below. Only these four
                // size groups are registered, and they appear in this order.
                data.SizeGroups = new[] { sgUnica, sgZapatos, sgSML, sgFaldaPantalon };

                // Two colors, each given as a localized name key paired with a System.Drawing
                // color. The same drawing colors come back in other groups under different keys:
                // Black appears in three groups and Brown in two. So a color value alone does not
                // tell the group entries apart; the name key does.
                var cgOscuros = new ColorGroupData(Localize.Text(Const.FASHION_STORE_COLOR_GROUP_1))
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_1), Color.Black)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_2), Color.Brown);

                // Five colors. This is the most widely used color group, linked below to the
                // families at indexes 0, 1, 2 and 7.
                var cgFantasia = new ColorGroupData(Localize.Text(Const.FASHION_STORE_COLOR_GROUP_2))
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_3), Color.Red)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_4), Color.Green)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_5), Color.Blue)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_6), Color.Yellow)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_7), Color.Pink);

                // Five colors, used only by the family at index 6 together with the even-numbered
                // sizes.
                var cgCaballero = new ColorGroupData(Localize.Text(Const.FASHION_STORE_COLOR_GROUP_3))
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_8), Color.Navy)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_9), Color.Black)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_10), Color.Gray)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_11), Color.Brown)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_12), Color.White);

                // Seven colors, the largest color group. It is used only by the family at index 3.
                var cgPastel = new ColorGroupData(Localize.Text(Const.FASHION_STORE_COLOR_GROUP_4))
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_13), Color.Pink)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_14), Color.Salmon)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_15), Color.Orange)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_16), Color.Violet)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_17), Color.PeachPuff)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_18), Color.Yellow)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_19), Color.LimeGreen);

                // Four colors, used only by the family at index 4 together with the letter sizes.
                var cgVivos = new ColorGroupData(Localize.Text(Const.FASHION_STORE_COLOR_GROUP_5))
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_20), Color.Black)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_21), Color.Red)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_22), Color.Blue)
                                    .Color(Localize.Text(Const.FASHION_STORE_COLOR_23), Color.White);

                // Registers all five color groups in this order. cgOscuros is linked only to the
                // family at index 5, the one whose products are followed by Pack2x1 above.
                data.ColorGroups = new[] { cgOscuros, cgFantasia, cgCaballero, cgPastel, cgVivos };

                // From here on, each family is picked by its index in the array literal above, so
                // adding, removing or reordering a family there changes which groups every later
                // family receives. Each call passes every product of the family to SizesAndColors
                // with one size group and one color group. Example: index 0 is the first chain, so
                // its 12 products each get the six letter sizes and the five colors of cgFantasia.
                data.Families[0].Products.Each(x => x.SizesAndColors(sgSML, cgFantasia));
                // Index 1 is the second chain, with 11 products. It receives the same letter sizes
                // and the same color group as index 0.
                data.Families[1].Products.Each(x => x.SizesAndColors(sgSML, cgFantasia));
                // Index 2 is the third chain, with 10 products. It receives the eight shoe sizes,
                // 37 to 44, and the cgFantasia colors.
                data.Families[2].Products.Each(x => x.SizesAndColors(sgZapatos, cgFantasia));
                // Index 3 is the fourth chain, with 7 products. It receives the even sizes 36 to
                // 48 and the seven cgPastel colors.
                data.Families[3].Products.Each(x => x.SizesAndColors(sgFaldaPantalon, cgPastel));
                // Index 4 is the fifth chain and the largest, with 17 products. It receives the
                // letter sizes and the four cgVivos colors.
                data.Families[4].Products.Each(x => x.SizesAndColors(sgSML, cgVivos));
                // Index 5 is the sixth chain, the 7 products followed by Pack2x1. It receives the
                // shoe sizes and the two cgOscuros colors.
                data.Families[5].Products.Each(x => x.SizesAndColors(sgZapatos, cgOscuros));
                // Index 6 is the seventh chain, with 8 products. It receives the even sizes and
                // the five cgCaballero colors.
                data.Families[6].Products.Each(x => x.SizesAndColors(sgFaldaPantalon, cgCaballero));
                // Index 7 is the eighth chain, with 12 products. It receives the single localized
                // size and the cgFantasia colors. The ninth family, at index 8 with the Discount50
                // products, gets no SizesAndColors call in this getter.
                data.Families[7].Products.Each(x => x.SizesAndColors(sgUnica, cgFantasia));

                // Hands back the object built during this read. Its families, groups and product
                // links are complete only once all the assignments above have run.
                return data;
            }
        }
    }
}
