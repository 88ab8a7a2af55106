/*
 * Declares a validator that checks scale counter edit data and returns a NotificationDTO.
 */
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Server.ScaleSystem {
	public interface IScaleCounterValidator {
		NotificationDTO Validate(ScaleCounterForEditionDTO data);
	}
}
