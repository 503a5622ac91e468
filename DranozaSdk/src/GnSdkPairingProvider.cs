/*
 * Pairing provider that reports no pairing configuration and never raises OnPairingChanged; its
 * ready and shutdown hooks do nothing.
 */
using System;
using Android.App;
using Common;
using Model;

namespace Dranoza.Sdk
{
    class GnSdkPairingProvider : IPairingProvider
    {
        public PairingConfiguration Configuration => PairingConfiguration.None;

#pragma warning disable 0067
        /// <summary>
        /// Nothing in this class invokes the event, hence warning 0067 is suppressed around it.
        /// </summary>
        public event EventHandler OnPairingChanged;
#pragma warning restore 0067

        #region IManager Implementation

        public void OnManagerSystemReady()
        {
         
        }

        public void OnManagerSystemShutdown()
        {
         
        } 
        #endregion
    }
}
