/*
 * Declares a mapper that returns the current license container as a DTO.
 */
using CALVILIO.POS.Bus.Licensing.DTOs;

namespace CALVILIO.POS.Server.Services {
	public interface ILicenseContainerMapper {
		LicenseContainerDTO GetContainer();
	}
}
