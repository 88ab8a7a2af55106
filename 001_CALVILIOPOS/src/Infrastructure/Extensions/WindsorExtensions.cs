/*
 * Registers one implementation of a service in a Windsor container, marked as the default.
 */
using Castle.MicroKernel.Registration;
using Castle.Windsor;

namespace CALVILIO.POS.Infrastructure.Extensions
{
    public static class WindsorExtensions
    {
        /// <summary>Registers TImpl as the default component for TService.</summary>
        public static IWindsorContainer RegisterDefault<TService, TImpl>(this IWindsorContainer container)
            where TService : class
            where TImpl : TService
        {
            // IsDefault lets this component win over other registrations for TService; the
            // container is returned for chaining.
            return container.Register(Component.For<TService>().ImplementedBy<TImpl>().IsDefault());
        }
    }
}
