/*
 * Closes the business day for given POS ids on behalf of a user and a sender; CloseAllOpenPos
 * takes no arguments.
 */
using System.Collections.Generic;
using CALVILIO.POS.Bus.Common.DTOs;
using CALVILIO.POS.Bus.SystemManagement.DTOs;

namespace CALVILIO.POS.Server.Services {
	public interface IForzeCloseDayService {
		void CloseDay(int userId, IEnumerable<int> posIds, SenderDTO sender);
		void CloseAllOpenPos();
	}
}
