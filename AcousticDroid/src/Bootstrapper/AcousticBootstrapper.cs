using Acoustic.Core.BusinessLayer.Bootstrapper;
using Autofac;

namespace Acoustic.Droid.ApplicationLayer.Bootstrapper
{
    /// <summary>
    /// Registers the acoustic classes of the core and the Android adapter that plays their tones.
    /// </summary>
    public partial class AcousticBootstrapper : AcousticBootstrapperBase
    {
        public override void RegisterAcousticClasses(ContainerBuilder containerBuilder)
        {
            base.RegisterAcousticClasses(containerBuilder);
            RegisterAcousticAdapter(containerBuilder);
        }

        /// <summary>
        /// Written beside the adapter, which needs the Android audio output.
        /// </summary>
        partial void RegisterAcousticAdapter(ContainerBuilder containerBuilder);
    }
}
