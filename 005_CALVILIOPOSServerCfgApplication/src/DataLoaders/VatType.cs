/*
 * Two VAT kinds, each tied by attribute to a localizable description key.
 */
using CALVILIO.POS.Common.Localization;

namespace CALVILIO.POS.ServerCfgApplication.DataLoaders
{
	public enum VatType
	{
		[LocalizableDescription("ENUM_VAT_TYPE_REDUCED")]
		Reducido,
		[LocalizableDescription("ENUM_VAT_TYPE_GENERAL")]
		General
	}
}
