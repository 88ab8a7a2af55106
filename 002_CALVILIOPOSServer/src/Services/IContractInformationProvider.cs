/*
 * Declares a provider that returns contract information as an encrypted string.
 */
namespace CALVILIO.POS.Server.Services {
	public interface IContractInformationProvider {
		string GetEncryptedInformation();
	}
}
