/*
 * Declares environment checks: the initial one reports through a callback, plus a bus connectivity
 * check.
 */
using System;

namespace CALVILIO.POS.Server.Services {
	public interface IEnvironmentChecker {
		void CheckInitialEnvironment(Action<string> report);
		void CheckBusConnectivity();
	}
}
