using System;
using System.IO;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Castle.Windsor.Installer;
using CALVILIO.Common.Extensions;

namespace CALVILIO.Stack.Castle
{
    public static class WindsorExtensions
    {
        /// <summary>
        /// Installs the Windsor XML configuration in the file when it exists; a relative name is
        /// taken from the application folder.
        /// </summary>
        public static IWindsorContainer InstallOptionalConfigurationFrom(this IWindsorContainer container, string file)
        {
            var path = Path.IsPathRooted(file) ? file : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
            if (File.Exists(path))
                container.Install(Configuration.FromXmlFile(path));
            return container;
        }

        /// <summary>Resolve with constructor arguments given as the properties of an (anonymous) object.</summary>
        public static object Resolve(this IWindsorContainer container, Type service, object argumentsAsAnonymousType)
        {
            return container.Resolve(service, Arguments.FromProperties(argumentsAsAnonymousType));
        }
    }

    /// <summary>
    /// Windsor 2's AllTypes, dropped from Windsor: its entry points now live in <see cref="Classes"/>.
    /// </summary>
    public static class AllTypes
    {
        public static FromAssemblyDescriptor FromAssemblyContaining<T>()
        {
            return Classes.FromAssemblyContaining<T>();
        }
    }

    /// <summary>Service selectors for WithService.Select.</summary>
    public static class Service
    {
        /// <summary>Exposes a component under each of its interfaces declared in the namespace or below it.</summary>
        public static ServiceDescriptor.ServiceSelector IsUnderNamespace(string @namespace)
        {
            return (type, baseTypes) => Array.FindAll(type.GetInterfaces(), x => x.IsUnderNamespace(@namespace));
        }
    }
}
