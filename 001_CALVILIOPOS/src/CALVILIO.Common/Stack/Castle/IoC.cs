/*
 * Holds a single static container that Resolve reaches through GetContainer. Resolve throws
 * InvalidOperationException until Init has run, and again after DisposeContainer.
 */
using System;
using Castle.Windsor;

namespace CALVILIO.Stack.Castle
{
    /// <summary>The application's one Windsor container, published by Init.</summary>
    public static class IoC
    {
        public static IWindsorContainer Container { get; private set; }

        /// <summary>
        /// Replaces any earlier container without disposing it.
        /// </summary>
        public static void Init(IWindsorContainer container)
        {
            Container = container;
        }

        public static T Resolve<T>()
        {
            return GetContainer().Resolve<T>();
        }

        public static object Resolve(Type service)
        {
            return GetContainer().Resolve(service);
        }

        /// <summary>Disposes the container (and so its components) if there is one.</summary>
        public static void DisposeContainer()
        {
            var container = Container;
            // The container is cleared before it is disposed, so a Resolve during or after
            // disposal throws instead of reaching a disposed container.
            Container = null;
            if (container != null)
                container.Dispose();
        }

        private static IWindsorContainer GetContainer()
        {
            if (Container == null)
                throw new InvalidOperationException("IoC.Init has not been called.");
            return Container;
        }
    }
}
