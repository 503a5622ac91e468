/*
 * Shares one Autofac builder and one container with the Foundation layer's AutofacContainer, so
 * registrations from both layers end up in a single container. Callers must run Initialize, then
 * register their types, then call Build before Resolve can work.
 */
using Autofac;
using Foundation.Core.BusinessLayer.Configuration;

namespace Taltalin.Core.Bootstrapper
{
    /// <summary>
    /// Autofac Contianer to hold all registered classes
    /// </summary>
    internal static class TelririaAutofacContainer
    {
        /// <summary>
        /// Autofac container
        /// </summary>
        internal static IContainer IoCContainer;

        internal static ContainerBuilder ContainerBuilder;

        internal static void Initialize()
        {
            // Reuses the builder that already exists, or creates a new one when it is null, as it
            // is after TearDown.
            Foundation.Core.BusinessLayer.Configuration.AutofacContainer.ContainerBuilder = AutofacContainer.ContainerBuilder ?? new ContainerBuilder();
            ContainerBuilder = Foundation.Core.BusinessLayer.Configuration.AutofacContainer.ContainerBuilder;
        }

        internal static void Build()
        {
            IoCContainer =
                Foundation.Core.BusinessLayer.Configuration.AutofacContainer.IoCContainer = ContainerBuilder.Build();
        }

        internal static T Resolve<T>()
        {
            // IoCContainer is null until Build runs, so resolving before then throws.
            return IoCContainer.Resolve<T>();
        }
    }
}
