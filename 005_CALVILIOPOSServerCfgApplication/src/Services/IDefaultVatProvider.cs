/*
 * Contract supplying the default list of Vat entries to seed.
 */
using System.Collections.Generic;
using CALVILIO.POS.Domain.Accounting;

namespace CALVILIO.POS.ServerCfgApplication.Services
{
	public interface IDefaultVatProvider
	{
		IEnumerable<Vat> GetDefaultVats();
	}
}
