/*
 * Checks the optional price-list names entered in the wizard. Nothing is checked unless
 * CreatePriceLists is set. Otherwise each entry is reported, under the key "PriceLists[i]", if its
 * name repeats elsewhere in the list or equals the built-in general price list's localized name.
 * The messages are fixed constant strings rather than localized ones.
 */
using System.Collections.Generic;
using CALVILIO.Common.Validation;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Wizard.ViewModel;

namespace CALVILIO.POS.Wizard.Services.Impl
{
    public class WizardStatePriceListValidator : IWizardStateSpecialPriceListValidator
    {
        public const string MSG_CANNOT_DUPLICATE_NAMES = "No puede crear dos tarifas con el mismo nombre.";
        public const string MSG_CANNOT_DUPLICATE_GENERAL_PRICELIST = "No puede crear la tarifa 'General'. Dicha tarifa ya existe por defecto.";

        public Notification Validate(WizardState state)
        {
            Notification notification = new Notification();

            if (!state.CreatePriceLists)
            {
                return notification;
            }

            // Each copy of a repeated name is flagged. For example, with ["A", "B", "A"], indices
            // 0 and 2 get the duplicate message and index 1 gets none.
            for (int i = 0; i < state.PriceLists.Length; ++i)
            {
                if (IsDuplicated(state.PriceLists, state.PriceLists[i]))
                {
                    notification.AddMessage(string.Format("PriceLists[{0}]", i), MSG_CANNOT_DUPLICATE_NAMES);
                }
                else if (state.PriceLists[i].ToLower() == Localize.Text(Res.Const.DEFAULT_DATA_LOADER_GENERAL_PRICELIST_NAME).ToLower())
                {
                    notification.AddMessage(string.Format("PriceLists[{0}]", i), MSG_CANNOT_DUPLICATE_GENERAL_PRICELIST);
                }
            }

            return notification;
        }

        /// <summary>
        /// Counts exact, case-sensitive matches in the whole list, including the entry itself, so
        /// more than one hit means a repeat. An empty name is never a duplicate, which lets blank
        /// rows stay.
        /// </summary>
        private static bool IsDuplicated(IEnumerable<string> priceListNames, string priceList)
        {
            if (priceList.Length == 0)
            {
                return false;
            }

            int hits = 0;

            foreach (var item in priceListNames)
            {
                if (item == priceList)
                {
                    ++hits;
                }
            }

            return hits > 1;
        }
    }
}
