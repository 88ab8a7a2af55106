/*
 * Builds notifications of any Notification subtype that has a parameterless constructor, setting
 * Application and Version from the system environment before passing the new object to the
 * caller's configure callback, which can therefore override those two values.
 */
using CALVILIO.POS.Infrastructure.Proxies;
using System;
using CALVILIO.POS.Infrastructure.System;

namespace CALVILIO.POS.Server.Services.Impl
{
    public class NotificationFactory : INotificationFactory
    {
        private readonly ISystemEnvironment systemEnvironment;

        public NotificationFactory(ISystemEnvironment systemEnvironment)
        {
            this.systemEnvironment = systemEnvironment;
        }

        public T Create<T>(Action<T> configureResult) where T : Notification, new()
        {
            var result = new T
            {
                Application = systemEnvironment.ProductName,
                Version = systemEnvironment.ApplicationVersion
            };
            configureResult(result);
            return result;
        } 
    }
}
