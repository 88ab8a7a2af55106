/*
 * Builds the fruit-and-vegetable sample catalogue as a static SampleData value, with each product
 * family made by a chained Family(...).Product(...) expression. Each Family call takes a localized
 * name and a colour. Each Product call that follows adds a localized item name, a colour and two
 * decimal figures to that family. Discount50 is chained after some Product calls. The array order
 * of families, and the order of products inside each chain, follow the order of the source text.
 * All names are resolved through Localize.Text using keys from Const, so the text depends on that
 * lookup rather than on literals here.
 */
#region

using CALVILIO.POS.Common;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Domain;
using System.Drawing;
using CALVILIO.POS.Domain.Agora;

#endregion

namespace CALVILIO.POS.ServerCfgApplication.DataLoaders
{
    public partial class Sample : DataBuilder
    {
        /// <summary>
        /// Tags the property with a localization key for its description, so the text is looked up
        /// rather than taken from the property name. The property is static and has only a getter,
        /// so it is read through the Sample type without creating an instance.
        /// </summary>
        [LocalizableDescription("FRUITSHOP_DATA_BUILDER")]
        public static SampleData Fruitshop
        {
            // The getter has no backing field. Every read builds a new SampleData and calls
            // Localize.Text again for every family and product key, so nothing is cached here.
            // Changes made to one returned object do not carry over to the next read. Family is
            // called without a qualifier from this static context, so it must be a static member
            // reachable from Sample, either declared in another part of this partial class or
            // inherited from DataBuilder.
            get
            {
                // Every family uses Color.Yellow and every product uses Color.WhiteSmoke. In each
                // Product call, the second decimal equals the first times 0.85, rounded half up to
                // cents. For example, 2.9 × 0.85 = 2.465 gives 2.47, 2.5 × 0.85 = 2.125 gives
                // 2.13, and 11 × 0.85 = 9.35 stays 9.35. A new entry that should match the rest
                // needs the same derivation. Discount50 appears only in the kiwi and caqui
                // families, directly after each of their Product calls. The bare integers 2 and 6
                // convert implicitly to the parameter type used by the m-suffixed literals. Commas
                // between the chained expressions separate the elements of the Families array. A
                // blank line before the strawberry family does not change that order.
                return new SampleData
                    {
                        Families = new[]
                            {
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_APPLES_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MANZANA_GOLDEN_EXTRA),
                                             Color.WhiteSmoke, 2.35m, 2)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MANZANA_GOLDEN_VAN_VENOSTA),
                                             Color.WhiteSmoke, 2.9m, 2.47m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MANZANA_GOLDEN_PRIMERA),
                                             Color.WhiteSmoke, 1.99m, 1.69m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MANZANA_GOLDEN_SEGUNDA),
                                             Color.WhiteSmoke, 1.85m, 1.57m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MANZANA_RED_CHIEF_1),
                                             Color.WhiteSmoke, 2.75m, 2.34m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MANZANA_RED_CHIEF_2),
                                             Color.WhiteSmoke, 2.25m, 1.91m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MANZANA_OREGON_1),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MANZANA_ESPERIEGA),
                                             Color.WhiteSmoke, 2.99m, 2.54m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MANZANA_REINETA),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MANZANA_GRANNY_SMITH),
                                             Color.WhiteSmoke, 2.9m, 2.47m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MANZANA_ROYAL_GALA_1),
                                             Color.WhiteSmoke, 2.9m, 2.47m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MANZANA_FUJI_1),
                                             Color.WhiteSmoke, 2.8m, 2.38m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MANZANA_FUJI_2),
                                             Color.WhiteSmoke, 1.99m, 1.69m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MANZANA_VERDE_DONCELLA),
                                             Color.WhiteSmoke, 2.99m, 2.54m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PEARS_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PERA_BLANQUILLA_1),
                                             Color.WhiteSmoke, 2.95m, 2.51m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PERA_CONFERENCIA_1),
                                             Color.WhiteSmoke, 2.6m, 2.21m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PERA_CONFERENCIA_2),
                                             Color.WhiteSmoke, 1.99m, 1.69m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PERA_ALEJANDRINA),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PERA_FLOR_INVIERNO),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PERA_ERCOLINA_1),
                                             Color.WhiteSmoke, 2.99m, 2.54m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PERA_ERCOLINA_2),
                                             Color.WhiteSmoke, 1.6m, 1.36m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PERA_TENDRAL),
                                             Color.WhiteSmoke, 1.14m, 0.97m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PERA_PASSACRASANA),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PERA_ROMA),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PERA_LIMONERA),
                                             Color.WhiteSmoke, 2.99m, 2.54m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PERA_CASTELL),
                                             Color.WhiteSmoke, 4.5m, 3.83m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_KIWIS_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_KIWI_ZESPRI), Color.WhiteSmoke,
                                             4.99m, 4.24m)
                                    .Discount50()
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_KIWI_1), Color.WhiteSmoke, 3.25m,
                                             2.76m)
                                    .Discount50()
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_KIWI_GOLD), Color.WhiteSmoke, 6.5m,
                                             5.53m)
                                    .Discount50()
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CAQUIS_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CAQUI_PERSIMON),
                                             Color.WhiteSmoke, 5.5m, 4.68m)
                                    .Discount50()
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CAQUI_CESTA), Color.WhiteSmoke,
                                             2.5m, 2.13m)
                                    .Discount50()
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CAQUI_SHARONI),
                                             Color.WhiteSmoke, 3.75m, 3.19m)
                                    .Discount50()
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_GRAPES_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_UVA_MOSCATEL), Color.WhiteSmoke,
                                             3.9m, 3.32m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_UVA_MOSCATEL_TERRENO),
                                             Color.WhiteSmoke, 1.25m, 1.06m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_UVA_ROSETTI), Color.WhiteSmoke,
                                             2.25m, 1.91m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_UVA_MOSCATEL_2),
                                             Color.WhiteSmoke, 0.56m, 0.48m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_UVA_VICTORIA),
                                             Color.WhiteSmoke, 4.5m, 3.83m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_UVA_DOMINGA), Color.WhiteSmoke,
                                             2.6m, 2.21m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_UVA_RED_GLOBE),
                                             Color.WhiteSmoke, 4.5m, 3.83m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_UVA_NEGRA), Color.WhiteSmoke,
                                             1.5m, 1.28m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PRICKLY_PEAR_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PRICKLY_PEAR),
                                             Color.WhiteSmoke, 5m, 4.25m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_BANANA_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PLATANO_EXTRA),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PLATANO_1), Color.WhiteSmoke,
                                             1.25m, 1.06m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_BANANA), Color.WhiteSmoke, 1.6m,
                                             1.36m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_POMEGRANATE_FAMILY),
                                       Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_POMEGRANATE), Color.WhiteSmoke,
                                             2.99m, 2.54m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CUSTARD_APPLE_FAMILY),
                                       Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CUSTARD_APPLE_1),
                                             Color.WhiteSmoke, 4.5m, 3.83m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CUSTARD_APPLE_2),
                                             Color.WhiteSmoke, 1.02m, 0.87m)
                                ,
                                Family(
                                    Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CUSTARD_SQUASH_FAMILY),
                                    Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CUSTARD_SQUASH),
                                             Color.WhiteSmoke, 6.25m, 5.31m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_QUINCE_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_QUINCE), Color.WhiteSmoke,
                                             2.25m, 1.91m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PEACH_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MELOCOTON_AMARILLO_1),
                                             Color.WhiteSmoke, 7.5m, 6.38m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MELOCOTON_AMARILLO_2),
                                             Color.WhiteSmoke, 2m, 1.7m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MELOCOTON_PAVIA_1),
                                             Color.WhiteSmoke, 3.75m, 3.19m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MELOCOTON_PAVIA_2),
                                             Color.WhiteSmoke, 1.55m, 1.32m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MELOCOTON_ROJO),
                                             Color.WhiteSmoke, 1.49m, 1.27m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MELOCOTON_BLANCO),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MELOCOTON_CALANDA),
                                             Color.WhiteSmoke, 4.5m, 3.83m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MEDLAR_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_NISPERO_1), Color.WhiteSmoke,
                                             3.99m, 3.39m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MELON_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_WATER_MELON_BRUÑO),
                                             Color.WhiteSmoke, 11m, 9.35m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_WATER_MELON_AZUCAR),
                                             Color.WhiteSmoke, 9m, 7.65m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_WATER_MELON_BOLLO),
                                             Color.WhiteSmoke, 10m, 8.5m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_WATER_MELON_AMARILLO),
                                             Color.WhiteSmoke, 6m, 5.1m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_WATER_MELON_GALIA),
                                             Color.WhiteSmoke, 0.79m, 0.67m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_APRICOT_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_APRICOT_1), Color.WhiteSmoke,
                                             5.5m, 4.68m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_APRICOT_2), Color.WhiteSmoke,
                                             3.85m, 3.27m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CHERRY_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CEREZAS_1), Color.WhiteSmoke,
                                             6.50m, 5.53m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CEREZAS_2), Color.WhiteSmoke,
                                             5.50m, 4.68m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PICOTA), Color.WhiteSmoke,
                                             4.5m, 3.83m)
                                ,

                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_STRAWBERRY_FAMILY),
                                       Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_FRESONES_GRANEL),
                                             Color.WhiteSmoke, 3.75m, 3.19m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_FRESA_CAJA_2_KG),
                                             Color.WhiteSmoke, 7m, 5.95m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_FRESAS_2),
                                             Color.WhiteSmoke, .76m, 0.65m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PINEAPPLE_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PIÑA_COSTA_MARFIL),
                                             Color.WhiteSmoke, 2.25m, 1.91m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PIÑA_DEL_MONTE),
                                             Color.WhiteSmoke, 6, 5.1m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_WATER_MELON_FAMILY),
                                       Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_SANDIA), Color.WhiteSmoke,
                                             0.71m, 0.6m)
                                    .Product(
                                        Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_SANDIA_SIN_PEPITAS),
                                        Color.WhiteSmoke, 7.5m, 6.38m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MANGO_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MANGO), Color.WhiteSmoke, 1.99m,
                                             1.69m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PAPAYA_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PAPAYA), Color.WhiteSmoke, 2.1m,
                                             1.79m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PLUM_FAMILIES), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CIRUELA_FRESA),
                                             Color.WhiteSmoke, 2.99m, 2.54m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CIRUELA_CLAUDIA),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CIRUELA_PRUNA),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CIRUELA_PRESIDENT),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CIRUELA_SON_GOLD),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CIRUELA_ROJA),
                                             Color.WhiteSmoke, 4.5m, 3.83m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CIRUELA_AMARILLA),
                                             Color.WhiteSmoke, 5.5m, 4.68m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_NECTARINE_FAMILY),
                                       Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_NECTARINA_AMARILLA),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_NECTARINA_BLANCA),
                                             Color.WhiteSmoke, 2.75m, 2.34m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_SATURN_PEACH_FAMILY),
                                       Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PARAGUAYOS),
                                             Color.WhiteSmoke, 4.75m, 4.04m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_POTATOES_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PATATA_BLANCA),
                                             Color.WhiteSmoke, 0.99m, 0.84m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PATATA_ROJA), Color.WhiteSmoke,
                                             0.99m, 0.84m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PATATA_LAVADA),
                                             Color.WhiteSmoke, 1.25m, 1.06m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_ASPARAGUS_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_ESPARRAGOS_FINOS),
                                             Color.WhiteSmoke, 1.75m, 1.49m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_ESPARRAGOS_GORDOS),
                                             Color.WhiteSmoke, 3.75m, 3.19m)
                                ,
                                Family(
                                    Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_AVOCADO_PEAR_FAMILY),
                                    Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_AGUACATES),
                                             Color.WhiteSmoke, 1.05m, 0.89m)
                                ,
                                Family(
                                    Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_SWEET_POTATO_FAMILY),
                                    Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_BONIATOS),
                                             Color.WhiteSmoke, 2.1m, 1.79m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_ONION_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CEBOLLA_SECA),
                                             Color.WhiteSmoke, 1.2m, 1.02m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CEBOLLA_DULCE),
                                             Color.WhiteSmoke, 2.7m, 2.3m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CEBOLLA_MORADA),
                                             Color.WhiteSmoke, 1.75m, 1.49m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CARROT_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_ZANAHORIA),
                                             Color.WhiteSmoke, 1.45m, 1.23m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_ZANAHORIA_MANOJO),
                                             Color.WhiteSmoke, 1.9m, 1.62m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_AUBERGINE_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_BERENJENA_MORADA),
                                             Color.WhiteSmoke, 2.1m, 1.79m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_BERENJENA_RAYADA),
                                             Color.WhiteSmoke, 2.25m, 1.91m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CUCUMBER_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PEPINO_ESPAÑOL),
                                             Color.WhiteSmoke, 1.99m, 1.69m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MUSHROOM_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CHAMPIÑONES),
                                             Color.WhiteSmoke, 3.75m, 3.19m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_SETAS_CARDO),
                                             Color.WhiteSmoke, 3.9m, 3.32m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_REBOLLONES),
                                             Color.WhiteSmoke, 19.0m, 16.15m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PEPPER_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PIMIENTO_VERDE),
                                             Color.WhiteSmoke, 2.8m, 2.38m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PIMIENTO_ROJO),
                                             Color.WhiteSmoke, 4.5m, 3.83m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PIMIENTO_ROJO_2),
                                             Color.WhiteSmoke, 1.99m, 1.69m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PIMIENTO_ITALIANO),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PIMIENTO_PADRON),
                                             Color.WhiteSmoke, 5.5m, 4.68m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_PIMIENTO_PICANTE),
                                             Color.WhiteSmoke, 1.81m, 1.54m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_COURGETTE_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CALABACIN_VERDE),
                                             Color.WhiteSmoke, 2.25m, 1.91m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CALABACIN_BLANCO),
                                             Color.WhiteSmoke, 2.1m, 1.79m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_TOMATO_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_TOMATE_ENSALADA),
                                             Color.WhiteSmoke, 2.6m, 2.21m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_TOMATE_DANIELA),
                                             Color.WhiteSmoke, 2.65m, 2.25m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_TOMATE_PERA),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_TOMATE_RAMA),
                                             Color.WhiteSmoke, 2.65m, 2.25m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_TOMATE_VALENCIANO),
                                             Color.WhiteSmoke, 4.1m, 3.49m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_TOMATE_RAF_1),
                                             Color.WhiteSmoke, 5.5m, 4.68m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_TOMATE_RAF_2),
                                             Color.WhiteSmoke, 3.75m, 3.19m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_TOMATE_CHERRY),
                                             Color.WhiteSmoke, 5.25m, 4.46m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_KUMATO),
                                             Color.WhiteSmoke, 3.5m, 2.98m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_TOMATE_RAF_PATA_NEGRA),
                                             Color.WhiteSmoke, 8.5m, 7.23m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_TOMATE_SECO),
                                             Color.WhiteSmoke, 12m, 10.2m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_ORANGE_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_NARANJA_EXTRA),
                                             Color.WhiteSmoke, 2.50m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_NARANJA_SANGUINA),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_NARANJA_MESA),
                                             Color.WhiteSmoke, 2.50m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_NARANJA_ZUMO),
                                             Color.WhiteSmoke, 1.8m, 1.53m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_NARANJA_VALENCIAS),
                                             Color.WhiteSmoke, 1.07m, 0.91m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_LEMON_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_LIMONES), Color.WhiteSmoke,
                                             1.9m, 1.62m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_GRAPEFRUIT_FAMILY),
                                       Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_POMELOS), Color.WhiteSmoke, 1.99m,
                                             1.69m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CLEMENTINE_FAMILY),
                                       Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CLEMENVILLA),
                                             Color.WhiteSmoke, 2.90m, 2.47m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_MANDARINAS),
                                             Color.WhiteSmoke, 1.99m, 1.69m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CLEMENTINAS_1),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CLEMENTINAS_2),
                                             Color.WhiteSmoke, 1.99m, 1.69m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_ARTICHOKE_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_ALCACHOFAS),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CHARD_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_ACELGAS), Color.WhiteSmoke,
                                             0.65m, 0.55m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_ESPINACH_FAMILY),
                                       Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_ESPINACAS), Color.WhiteSmoke,
                                             0.95m, 0.81m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_RADISH_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_RABANITOS),
                                             Color.WhiteSmoke, .6m, 0.51m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_RABANOS), Color.WhiteSmoke,
                                             0.60m, 0.51m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_LETTUCE_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_LECHUGA_ROMANA),
                                             Color.WhiteSmoke, 1.50m, 1.28m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_LECHUGA_ICEBERG),
                                             Color.WhiteSmoke, 1.95m, 1.66m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_COGOLLOS), Color.WhiteSmoke,
                                             1.55m, 1.32m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_LECHUGA_HOJA_ROBLE),
                                             Color.WhiteSmoke, 1.65m, 1.40m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CORAZONES_LECHUGA),
                                             Color.WhiteSmoke, 2.50m, 2.13m)
                                ,
                                Family(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_CABBAGE_FAMILY), Color.Yellow)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_COLIFLOR),
                                             Color.WhiteSmoke, 4.80m, 4.08m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_COL_COCIDO),
                                             Color.WhiteSmoke, 2.5m, 2.13m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_COL_MORADA),
                                             Color.WhiteSmoke, 1.07m, 0.91m)
                                    .Product(Localize.Text(Const.FRUIT_SHOP_DATA_LOADER_BROCOLI),
                                             Color.WhiteSmoke, 4.5m, 3.83m)
                            }
                    };
            }
        }
    }
}
