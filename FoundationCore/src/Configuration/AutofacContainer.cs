using Autofac;

namespace Foundation.Core.BusinessLayer.Configuration
{
    /// <summary>
    /// The one container of the application: every layer registers into ContainerBuilder, the
    /// bootstrapper builds it into IoCContainer, and the layers resolve from there.
    /// </summary>
    public static class AutofacContainer
    {
        public static ContainerBuilder ContainerBuilder { get; set; }

        public static IContainer IoCContainer { get; set; }
    }
}
