/*
 * Declares a factory that builds a control roll as bytes from invoices.
 */
using System.Collections.Generic;
using CALVILIO.POS.Domain.Documents;
namespace CALVILIO.POS.Server.Services {
	public interface IControlRollFactory {
		byte[] Create(IEnumerable<Invoice> invoices);
	}
}
