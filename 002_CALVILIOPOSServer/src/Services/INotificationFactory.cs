/*
 * Declares a factory that creates a Notification subtype and applies a configuration action to it.
 */
using System;
using CALVILIO.POS.Infrastructure.Proxies;
namespace CALVILIO.POS.Server.Services {
	public interface INotificationFactory {
		T Create<T>(Action<T> configureResult) where T : Notification, new();
	}
}
