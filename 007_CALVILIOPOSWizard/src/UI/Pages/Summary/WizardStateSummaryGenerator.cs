/*
 * Turns the collected wizard answers into the plain text shown on the summary page, picking one of
 * three layouts by the wizard mode. Import names the database file to import, and Demo prints
 * fixed localized lines. Custom appends sections for company, users, price lists, printer and
 * enabled modules, in that order. Every section is a localized header, then tab-indented values,
 * then a blank line, so sections read as separate blocks.
 */
using System;
using System.Linq;
using System.Text;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Common.Localization.Res;
using CALVILIO.POS.Wizard.ViewModel;

namespace CALVILIO.POS.Wizard.UI.Pages.Summary {
	public class WizardStateSummaryGenerator {
		public string GenerateSummary(WizardState state) {
			switch (state.Mode)	{
			case WizardMode.Custom:
				return GenerateSummaryForCustomConfiguration(state);
			case WizardMode.Demo:
				return GenerateSummaryForDemoDB();
			case WizardMode.Import:
				return GenerateSummaryForMini(state);
			default:
				// Any mode other than the three handled ones has no summary layout and fails here
				// rather than returning empty text.
				throw new ArgumentOutOfRangeException();
			}
		}
		private static string GenerateSummaryForMini(WizardState state) {
			var sb = new StringBuilder();
			sb.AppendLine(Localize.Text(Cfg.SUMMARY_PAGE_IMPORT_THE_FOLLOWING_DATABASE_LBL));
			sb.AppendLine();
			sb.AppendLine("\t{0}".FormatWith(state.AgoraMiniDBFile));
			return sb.ToString();
		}
		private static string GenerateSummaryForDemoDB() {
			var sb = new StringBuilder();
			sb.AppendLine(Localize.Text(Cfg.SUMMARY_PAGE_A_NEW_DATABASE_WILL_BE_GENERATED_LBL));
			sb.AppendLine();
			sb.AppendLine(Localize.Text(Cfg.SUMMARY_PAGE_USERS_LBL));
			sb.AppendLine(Localize.Text(Cfg.SUMMARY_PAGE_FAMILIES_LBL));
			sb.AppendLine(Localize.Text(Cfg.SUMMARY_PAGE_PRODUCTS_LBL));
			sb.AppendLine(Localize.Text(Cfg.SUMMARY_PAGE_PRICES_LBL));
			return sb.ToString();
		}
		private static string GenerateSummaryForCustomConfiguration(WizardState state) {
			var sb = new StringBuilder();
			AddCompany(sb, state);
			AddUsers(sb, state);
			AddPriceLists(sb, state);
			AddPrinter(sb, state);
			AddActiveModules(sb, state);
			return sb.ToString();
		}
		private static void AddPrinter(StringBuilder builder, WizardState state) {
			builder.AppendLine(Localize.Text(Cfg.SUMMARY_PAGE_PRINTER_LBL));
			builder.AppendFormat("\t{0}\r\n", state.SelectedPrinter);
			builder.AppendLine();
		}
		private static void AddUsers(StringBuilder builder, WizardState state) {
			builder.AppendLine(Localize.Text(Cfg.SUMMARY_PAGE_USERS_LIST_HEADER_LBL));
			// Empty entries come from unfilled user boxes and are dropped: users "ana", "",
			// "luis", "" give the line "\tana, luis". When every entry is empty, the localized
			// empty-list text is shown instead.
			var users = state.Users.Where(user => (user.Length > 0)).ToList();
			var userLine = users.Count > 0 ? string.Join(", ", users.ToArray()) : Localize.Text(Cfg.SUMMARY_PAGE_EMPTY_USER_LIST_LBL);
			builder.AppendFormat("\t{0}\r\n", userLine);
			builder.AppendLine();
		}
		private static void AddCompany(StringBuilder builder, WizardState state) {
			builder.AppendLine(Localize.Text(Cfg.SUMMARY_PAGE_COMPANY_LBL));
			builder.AppendFormat("\t{0} ({1})\r\n", state.CompanyFiscalName, state.CompanyBusinessName);
			builder.AppendFormat("\t{0} - {1} ({2} {3})\r\n", state.CompanyStreet, state.CompanyCity, state.CompanyZipCode, state.CompanyRegion);
			// The localized text itself is the format string, taking the CIF as {0} and the phone
			// as {1}, so the resource sets its line layout and not this code.
			builder.AppendFormat(Localize.Text(Cfg.SUMMARY_PAGE_CIF_AND_COMPANY_PHONE_LBL), state.CompanyCif,
			                     state.CompanyTelephone);
			builder.AppendFormat("\t{0} - {1}\r\n", state.CompanyEmail, state.CompanyWeb);
			builder.AppendLine();
		}
		private static void AddPriceLists(StringBuilder builder, WizardState state) {
			builder.AppendLine(Localize.Text(Cfg.SUMMARY_PAGE_ADDITIONAL_PRICE_LISTS_HEADER_LBL));

			var priceLists = state.PriceLists.Where(priceListItem => priceListItem.Length > 0).ToList();
			// Names are listed only when price list creation is switched on and at least one name
			// is non-empty. Otherwise the localized nothing text is written, even if names were
			// typed.
			var priceListLine = priceLists.Count > 0 
				&& state.CreatePriceLists
					? string.Join(", ", priceLists.ToArray())
			    	: Localize.Text(Cfg.SUMMARY_PAGE_NOTHING);
			builder.AppendFormat("\t{0}\r\n", priceListLine);
			builder.AppendLine();
		}
		private static void AddActiveModules(StringBuilder builder, WizardState state) {
			// Each enabled module adds its own block; with no module enabled this section adds
			// nothing.
			if(state.EnableStockModule) {
				builder.AppendLine(Localize.Text(Cfg.SUMMARY_PAGE_ENABLE_STOCK_MODULE_LBL));
				builder.AppendLine();
			}
			if(state.EnableEmailingModule) {
				builder.AppendLine(Localize.Text(Cfg.SUMMARY_PAGE_ENABLE_EMAILING_LBL));
				builder.AppendFormat(Localize.Text(Cfg.SUMMARY_PAGE_EMAIL_FOR_EMAILING_LBL), state.EmailAddress);
				builder.AppendLine();
			}
			if(state.EnableMyAgoraModule) {
				builder.AppendLine(Localize.Text(Cfg.SUMMARY_PAGE_ENABLE_MY_AGORA_MODULE_LBL));
				builder.AppendFormat(Localize.Text(Cfg.SUMMARY_PAGE_USER_LBL), state.MyAgoraUser);
				builder.AppendLine();
			}
		}
	}
}
