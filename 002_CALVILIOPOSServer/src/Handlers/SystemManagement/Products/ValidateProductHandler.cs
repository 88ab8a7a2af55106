/*
 * Checks a submitted product definition without saving it and returns each problem found as a
 * localized notification message tagged with the property path it concerns. Handle opens a
 * transaction on the current unit of work and normalizes a few input fields. It then runs
 * required-field and uniqueness checks through the injected product loader, and calls the private
 * validators in a fixed sequence that all append to one shared message list. The transaction is
 * rolled back at the end. Many rules depend on the product's origin, read by converting Origin to
 * ProductOrigin, and on the stock control, traceability, weight and size-and-color flags.
 */
using System;
using System.Collections.Generic;
using CALVILIO.POS.Bus.Common.Messages;
using System.Linq;
using CALVILIO.POS.Bus.SystemManagement.DTOs;
using CALVILIO.POS.Bus.SystemManagement.Messages;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Ordering;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Server.Handlers.Common;
using CALVILIO.POS.Server.Services;
using System.Text.RegularExpressions;
using CALVILIO.POS.Server.Services.SystemManagement;
using CALVILIO.Stack.Persistence;
using Castle.Windsor;
using CALVILIO.POS.Server;
using CALVILIO.POS.Server.Data.Common;
using CALVILIO.Common.Extensions;

namespace CALVILIO.POS.Server.Handlers.SystemManagement.Products {

    /// <summary>
    /// Validate a product
    /// </summary>
    public class ValidateProductHandler : AbstractMessageHandler<ValidateProductRequest> {

        /// <summary>
        /// Looks up stored products by name, price look-up code or barcodes. Each match's Id is
        /// compared with the request's Id, so a product being edited does not collide with its own
        /// stored record.
        /// </summary>
        readonly IProductLoader loader;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="loader">Product loader.</param>
        public ValidateProductHandler(IProductLoader loader) {
            this.loader = loader;
        }


        /// <inheritdoc />
        public override AbstractMessage Handle(ValidateProductRequest message) {
            // to rollback
            using (IGenericTransaction t = UnitOfWork.Current.BeginTransaction()) {
                // Shared accumulator for every check below. The order of entries in the response
                // follows the order of the calls, and an empty list yields a response with zero
                // messages.
                var messages = new List<NotificationMessageDTO>();
                // Replaces a null barcode array with an empty one, so ValidateBarcodes can trim
                // and concatenate the regular barcodes directly.
                message.Data.RegularBarcodes = message.Data.RegularBarcodes ?? new string[0];
                // Null becomes an empty string and surrounding spaces are removed. A PLU of " 123
                // " is checked and looked up as "123", and a blank one skips the PLU checks
                // entirely.
                message.Data.PriceLookUpCode = (message.Data.PriceLookUpCode ?? "").Trim();



                // los campos obligatorios
                if (string.IsNullOrEmpty(message.Data.Style.Text.Trim())) {
                    messages.Add(new NotificationMessageDTO {
                        PropertyName = "Style.Text",
                        MessageText = Localize.Text(Res.Msg.MSG_PRODUCT_STYLE_TEXT_SHOULD_NOT_BE_EMPTY)
                    });
                }
                // The lookup uses the name as sent, untrimmed, and runs before the emptiness
                // check; its result is only used when the name is not blank.
                NamedEntity existing = loader.FindByName(message.Data.Name);
                // An empty or whitespace-only name gets the required message. The uniqueness
                // message is only reachable for a non-blank name, so at most one Name message is
                // added.
                if (string.IsNullOrEmpty(message.Data.Name.Trim())) {
                    messages.Add(new NotificationMessageDTO {
                        PropertyName = "Name",
                        MessageText = Localize.Text(Res.Msg.MSG_PRODUCT_NAME_SHOULD_NOT_BE_EMPTY)
                    });
                } else if (existing != null && message.Data.Id != existing.Id) {
                    // A match counts as a conflict only when it belongs to a different Id; finding
                    // the product's own record by name is accepted.
                    messages.Add(new NotificationMessageDTO {
                        PropertyName = "Name",
                        MessageText = Localize.Text(Res.Msg.MSG_PRODUCT_NAME_SHOULD_BE_UNIQUE)
                    });
                }

                if (!string.IsNullOrEmpty(message.Data.PriceLookUpCode)) {
                    // Only decimal digits pass, so "12A" or "1 2" fails. The uniqueness lookup
                    // below still runs for a non-numeric code, so both PLU messages can appear
                    // together.
                    if (!Regex.IsMatch(message.Data.PriceLookUpCode, "^\\d+$")) {
                        messages.Add(
                            new NotificationMessageDTO {
                                PropertyName = "PriceLookUpCode",
                                MessageText = Localize.Text(Res.Msg.MSG_PRODUCT_PLU_SHOULD_BE_NUMERIC)
                            });
                    }
                    NamedEntity existPriceLook = loader.FindByPriceLookUpCode(message.Data.PriceLookUpCode);
                    // The conflicting product's name is passed into the message text, so the
                    // message can say which product already uses the code.
                    if (existPriceLook != null && existPriceLook.Id != message.Data.Id) {
                        messages.Add(
                            new NotificationMessageDTO {
                                PropertyName = "PriceLookUpCode",
                                MessageText =
                                    Localize.Text(Res.Msg.MSG_PRODUCT_PLU_SHOULD_BE_UNIQUE, existPriceLook.Name)
                            });
                    }
                }

                // validacion regular
                this.ValidateBarcodes(message, messages);
                ValidateVat(message, messages);
                ValidatePurchaseInfo(message, messages);

                // la del stock y costo enmascara en caso de estar dentro de una receta
                ValidateStock(message, messages);
                ValidateCostPrice(message, messages);

                ValidateUseAsDirectSale(message, messages);
                ValidateTraceability(message, messages);
                ValidateSizeAndColor(message, messages);

                // las incompatibilidades de stock control
                this.ValidateModulesCompatibility(message, messages);

                // Rolling back discards anything done inside the transaction; the response carries
                // only the collected messages.
                t.Rollback();
                return new ValidateProductResponse {Notification = new NotificationDTO {Messages = messages.ToArray()}};
            }
        }



        /// <summary>
        /// Validates the barcodes.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="messages">The messages.</param>
        private void ValidateBarcodes(ValidateProductRequest message, List<NotificationMessageDTO> messages) {

            // Both groups are trimmed. The combined list holds regular barcodes first, then
            // size-and-color values, so a single loader call can fetch stored products holding any
            // of them.
            var productBarcodes = message.Data.RegularBarcodes.Select(x => x.Trim()).ToArray();
            var productBarcodesSizingAndColor =
                message.Data.SizingAndColorBarcodes.Select(x => x.Value.Trim()).ToArray();
            var barcodesToValidate =
                productBarcodes.Concat(message.Data.SizingAndColorBarcodes.Select(x => x.Value.Trim())).ToArray();

            // verificar la unicidad de codigos de barras entre todos los productos
            if (barcodesToValidate.Any()) {
                ProductWithBarcodeDTO[] productsContainingAnyBarcode = loader.FindByBarcodes(barcodesToValidate);

                // Each group is checked separately against the combined list. A code entered once
                // as a regular barcode and once as a size-and-color barcode is therefore reported
                // as duplicated under both properties.
                messages.AddRange(ValidateBarcode(message, "RegularBarcodes", productBarcodes, barcodesToValidate,
                                                  productsContainingAnyBarcode));

                messages.AddRange(ValidateBarcode(message, "SizingAndColorBarcodes", productBarcodesSizingAndColor,
                                                  barcodesToValidate, productsContainingAnyBarcode));
            }
        }

        /// <summary>
        /// Lazy iterator, so nothing runs until AddRange enumerates it. The first sequence is the
        /// group whose entries are reported, the second is the full list used for counting repeats,
        /// and the third is the loader's result.
        /// </summary>
        IEnumerable<NotificationMessageDTO> ValidateBarcode(ValidateProductRequest message, string propertyName,
                                                    IEnumerable<string> barcodesToValidate, IEnumerable<string> thisProductBarcodes,
                                                    IEnumerable<ProductWithBarcodeDTO> existingProducts) {

            foreach (var barcode in barcodesToValidate.Select(x => x.Trim())) {

                // Matching against stored products ignores case, so "abc" collides with a stored
                // "ABC". Only the first matching product is reported.
                var productWithThisBarcode =
                        existingProducts.FirstOrDefault(x => x.Barcode.ToLower() == barcode.ToLower());

                if (productWithThisBarcode != null && productWithThisBarcode.Id != message.Data.Id) {
                    yield return new NotificationMessageDTO {
                        PropertyName = propertyName,
                        MessageText =
                                Localize.Text(Res.Msg.MSG_PRODUCT_BARCODE_SHOULD_NOT_BE_CONTAINED_IN_OTHER_PRODUCTS, barcode,
                                              productWithThisBarcode.Name)
                    };
                }

                // VALIDACION 2: para cada código de barras de formulario, si está repetido en la lista tiene que dar error.
                string currentBarcode = barcode;
                // Counts exact, case-sensitive matches in the combined trimmed list. For example,
                // regular barcodes ["123", " 123"] both trim to "123", giving a count of 2, and
                // each entry yields its own duplicate message, so one repeated code produces two
                // messages.
                if (thisProductBarcodes.Count(x => x == currentBarcode) > 1) {
                    yield return new NotificationMessageDTO {
                        PropertyName = propertyName,
                        MessageText = Localize.Text(Res.Msg.MSG_DUPLICATED_BARCODE, barcode)
                    };
                }


            }
        }

        /// <summary>
        /// Size-and-color selling excludes both traceability and selling by weight. The
        /// traceability conflict is reported on both flags, while the weight conflict is reported
        /// only on IsSoldByWeight.
        /// </summary>
        private void ValidateModulesCompatibility(ValidateProductRequest message, List<NotificationMessageDTO> messages) {
            if (message.Data.IsSoldBySizeAndColor && message.Data.HasTraceability) {
                messages.Add(new NotificationMessageDTO {
                    PropertyName = "HasTraceability",
                    MessageText = Localize.Text(Res.Msg.MSG_TRACEABILITY_MODULE_AND_COLOR_AND_SIZE_MODULE_ARE_INCOMPATIBLE)
                });
                messages.Add(new NotificationMessageDTO {
                    PropertyName = "IsSoldBySizeAndColor",
                    MessageText = Localize.Text(Res.Msg.MSG_TRACEABILITY_MODULE_AND_COLOR_AND_SIZE_MODULE_ARE_INCOMPATIBLE)
                });
            }
            if (message.Data.IsSoldByWeight && message.Data.IsSoldBySizeAndColor) {
                messages.Add(new NotificationMessageDTO {
                    PropertyName = "IsSoldByWeight",
                    MessageText = Localize.Text(Res.Msg.MSG_PRODUCT_SOLD_BY_SIZE_AND_COLOR_CANNOT_BE_SOLD_BY_WEIGHT)
                });
            }
        }

        private void ValidateSizeAndColor(ValidateProductRequest message, List<NotificationMessageDTO> messages) {
            // Size-and-color selling needs stock control and a non-recipe origin. The two checks
            // are independent, so both can fire for the same product.
            if (message.Data.IsSoldBySizeAndColor && !message.Data.HasStockControl) {
                messages.Add(new NotificationMessageDTO {
                    PropertyName = "IsSoldBySizeAndColor",
                    MessageText = Localize.Text(Res.Msg.MSG_PRODUCT_MUST_HAVE_STOCK_CONTROL_FOR_SIZE_AND_COLOR_CONTROL)
                });
            }
            if (message.Data.Origin.ToEnum<ProductOrigin>() == ProductOrigin.Recipe && message.Data.IsSoldBySizeAndColor) {
                messages.Add(new NotificationMessageDTO {
                    PropertyName = "IsSoldBySizeAndColor",
                    MessageText = Localize.Text(Res.Msg.MSG_PRODUCT_ORIGIN_CANNOT_BE_RECIPE_FOR_SIZE_AND_COLOR_CONTROL)
                });
            }
            if (message.Data.IsSoldBySizeAndColor) {
                // A group counts as unselected when it is null or has Id 0. If either group is
                // unselected, both fields are flagged, so a chosen color group with no size group
                // still produces two messages.
                if (message.Data.SelectedColorGroup == null ||
                    message.Data.SelectedColorGroup.Id == 0 ||
                    message.Data.SelectedSizeGroup == null ||
                    message.Data.SelectedSizeGroup.Id == 0) {
                    messages.Add(new NotificationMessageDTO {
                        PropertyName = "SelectedSizeGroup.Name",
                        MessageText = Localize.Text(Res.Msg.MSG_SIZE_AND_COLOR_MUST_BE_SELECTED)
                    });
                    messages.Add(new NotificationMessageDTO {
                        PropertyName = "SelectedColorGroup.Name",
                        MessageText = Localize.Text(Res.Msg.MSG_SIZE_AND_COLOR_MUST_BE_SELECTED)
                    });
                }
            }
        }

        /// <summary>
        /// Validates the use as dierct sale.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="messages">The messages.</param>
        private void ValidateUseAsDirectSale(ValidateProductRequest request, List<NotificationMessageDTO> messages) {
            // Direct sale is only allowed for saleable products; when UseAsDirectSale is off,
            // nothing is checked.
            if (request.Data.UseAsDirectSale && !request.Data.Saleable) {
                messages.Add(new NotificationMessageDTO {
                    PropertyName = "UseAsDirectSale",
                    MessageText = Localize.Text(Res.Msg.MSG_PRODUCT_MUST_BE_SALEABLE_TO_BE_USED_AS_DIRECT_SALE)
                });
            }
        }

        /// <summary>
        /// Validates if VAT was assigned.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="messages">The messages.</param>
        private void ValidateVat(ValidateProductRequest request, List<NotificationMessageDTO> messages) {
            // An Id of 0 is treated as no VAT chosen. Vat itself is read without a null check, so
            // it is expected to be present.
            if (request.Data.Vat.Id == 0) {
                messages.Add(new NotificationMessageDTO { PropertyName = "Vat", MessageText = Localize.Text(Res.Msg.MSG_PRODUCT_VAT_SHOULD_BE_ASSIGNED) });
            }
        }


        /// <summary>
        /// Validates the traceability.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="messages">The messages.</param>
        private void ValidateTraceability(ValidateProductRequest request, List<NotificationMessageDTO> messages) {
            // The two conditions are checked independently and both are reported on
            // TraceabilityMode. A recipe with traceability and no stock control therefore gets two
            // messages.
            if (request.Data.HasTraceability && !request.Data.HasStockControl) {
                messages.Add(new NotificationMessageDTO {
                    PropertyName = "TraceabilityMode",
                    MessageText =
                        Localize.Text(Res.Msg.MSG_PRODUCT_MUST_HAS_STOCK_CONTROL_FOR_TRACEABILITY_CONTROL)
                });
            }

            if (request.Data.Origin.ToEnum<ProductOrigin>() == ProductOrigin.Recipe && request.Data.HasTraceability) {
                messages.Add(new NotificationMessageDTO {
                    PropertyName = "TraceabilityMode",
                    MessageText =
                        Localize.Text(Res.Msg.MSG_PRODUCT_ORIGIN_CANNOT_BE_RECIPE_FOR_TRACEABILITY_CONTROL)
                });
            }
        }


        /// <summary>
        /// Validates the purchase info.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="messages">The messages.</param>
        private static void ValidatePurchaseInfo(ValidateProductRequest request, List<NotificationMessageDTO> messages) {
            // Purchase VAT and the unit factor are only required when the origin is Fantasy; every
            // other origin skips both checks.
            if (request.Data.Origin.ToEnum<ProductOrigin>() == ProductOrigin.Fantasy) {
                if (request.Data.PurchaseVat.Id == 0) {
                    messages.Add(new NotificationMessageDTO { PropertyName = "PurchaseVat", MessageText = Localize.Text(Res.Msg.MSG_PRODUCT_PURCHASE_VAT_SHOULD_BE_ASSIGNED) });
                }
                // The bound is inclusive, so a factor of 0 is rejected just like any negative
                // value.
                if (request.Data.PurchaseToSaleUnitFactor <= 0) {
                    messages.Add(new NotificationMessageDTO { PropertyName = "PurchaseToSaleUnitFactor", MessageText = Localize.Text(Res.Msg.MSG_PRODUCT_PURCHASE_TO_SALE_UNIT_FACTOR_MUST_BE_GREATER_THAN_ZERO) });
                }
            }
        }


        /// <summary>
        /// Validates the stock.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="messages">The messages.</param>
        private static void ValidateStock(ValidateProductRequest request, List<NotificationMessageDTO> messages) {
            // Recipes and products without stock control skip the stock checks. The list that is
            // checked is the size-and-color storage options when that flag is set, and the regular
            // ones otherwise.
            if (request.Data.Origin.ToEnum<ProductOrigin>() != ProductOrigin.Recipe && request.Data.HasStockControl) {
                StorageOptionsDTO[] storageOptions = request.Data.IsSoldBySizeAndColor
                                                         ? request.Data.SizeAndColorStorageOptions
                                                         : request.Data.RegularStorageOptions;
                // A single option with a negative minimum is enough to add one message, however
                // many options fail.
                if (storageOptions.Any(x => x.MinStock < 0)) {
                    messages.Add(new NotificationMessageDTO { PropertyName = "GlobalStock", MessageText = Localize.Text(Res.Msg.MSG_PRODUCT_STORAGE_CONFIGURATION_INVALID) });
                }
                // For example, MinStock 5 with MaxStock 3 adds two messages, while MinStock -1
                // with MaxStock -2 fails both checks and adds three. The second message here
                // always targets the first regular option's path, even when the size-and-color
                // list was checked.
                if (storageOptions.Any(x => x.MaxStock < x.MinStock)) {
                    messages.Add(new NotificationMessageDTO { PropertyName = "GlobalStock", MessageText = Localize.Text(Res.Msg.MSG_PRODUCT_STORAGE_CONFIGURATION_INVALID) });
                    messages.Add(new NotificationMessageDTO { PropertyName = "RegularStorageOptions[0].MaxStock", MessageText = Localize.Text(Res.Msg.MSG_PRODUCT_STORAGE_CONFIGURATION_INVALID) });
                }
            }

        }

        /// <summary>
        /// Validates the cost price.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="messages">The messages.</param>
        private static void ValidateCostPrice(ValidateProductRequest request, List<NotificationMessageDTO> messages) {
            // Uses the same recipe and stock-control gate as ValidateStock. A cost of zero passes,
            // and only negative values are flagged.
            if (request.Data.Origin.ToEnum<ProductOrigin>() != ProductOrigin.Recipe && request.Data.HasStockControl && request.Data.CostPrice < 0) {
                messages.Add(new NotificationMessageDTO {
                    PropertyName = "CostPrice",
                    MessageText = Localize.Text(Res.Msg.MSG_PRICE_COST_MUST_BE_GREATER_OR_EQUAL_THAN_ZERO)
                });
            }
        }
    }
}
