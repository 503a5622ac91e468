/*
 * Contract for a component that adds acoustic registrations to an Autofac ContainerBuilder.
 */
#region

using Autofac;

#endregion

namespace Acoustic.Core.BusinessLayer.Bootstrapper
{
    public interface IAcousticBootstrapper
    {
        #region Public and Internal Methods

        void RegisterAcousticClasses(ContainerBuilder containerBuilder);

        #endregion
    }
}
