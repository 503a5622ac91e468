/*
 * Registers the tone-generation types and the acoustic managers with an Autofac ContainerBuilder,
 * each as a single instance shared for the container's lifetime. The method is virtual, so a
 * subclass can add registrations or replace these.
 */
#region

using Acoustic.Core.BusinessLayer.AcousticInterface;
using Acoustic.Core.BusinessLayer.Commands;
using Acoustic.Core.BusinessLayer.DeviceAccess;
using Acoustic.Core.BusinessLayer.ToneGeneration;
using Autofac;
using Foundation.Core.BusinessLayer.AcousticSupport;

#endregion

namespace Acoustic.Core.BusinessLayer.Bootstrapper
{
    public abstract class AcousticBootstrapperBase : IAcousticBootstrapper
    {
        #region Public and Internal Methods

        /// <summary>
        /// Resolving AcousticCommandManager also needs IAcousticAdapter and
        /// IFoundationConfigurationManager, which this method does not register.
        /// </summary>
        public virtual void RegisterAcousticClasses(ContainerBuilder containerBuilder)
        {
            #region Tone Producton 

            // Types registered without As are resolved only by their own class type.
            containerBuilder.RegisterType<ToneGenerationParameters>()
                .SingleInstance();

            containerBuilder.RegisterType<AcousticTone>()
                .SingleInstance();

            containerBuilder.RegisterType<LowPassFilterGenerator>()
                .SingleInstance();

            containerBuilder.RegisterType<PulseEncoder>()
                .SingleInstance();

            containerBuilder.RegisterType<Utilities>()
                .SingleInstance();            
            
            #endregion

            #region From Master App

            containerBuilder.RegisterType<AcousticPairingManager>()
                .As<IAcousticPairingManager>()
                .SingleInstance();

            // As a singleton, this manager resolves its callback list once for the whole container
            // lifetime.
            containerBuilder.RegisterType<AcousticCommandManager>()
                .As<IAcousticCommandManager>()
                .SingleInstance();
            
            containerBuilder.RegisterType<CommandFactory>()
                .SingleInstance();
            
            containerBuilder.RegisterType<AcousticDeviceAccess>()
                .As<IAcousticDeviceAccess>()
                .SingleInstance();

            #endregion
        }

        #endregion
    }
}
