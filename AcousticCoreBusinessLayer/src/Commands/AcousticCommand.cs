/*
 * Base for commands whose payload is played as an acoustic control tone. A subclass maps the raw
 * Value to the byte that is sent. The Tone getter resolves the configuration and AcousticTone on
 * first read, builds the tone from the mapped value and the ear's address, and caches it.
 */
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Acoustic.Core.BusinessLayer.ToneGeneration;
using Autofac;

namespace Acoustic.Core.BusinessLayer.Commands
{
    public abstract class AcousticCommand : ICommand
    {
        private AcousticTone _acousticTone;

        private IFoundationConfigurationManager _configurationManager;
        private EnumEarSide _hiSide = EnumEarSide.None;

        /// <summary>
        /// Cached tone: it stays null until the first read of Tone or until a caller assigns null,
        /// which makes the next read rebuild it. Changing Value or HiSide alone does not clear it.
        /// </summary>
        private byte[] _tone;
        public abstract byte GetAcousticValue(byte value);

        public byte Value { get; set; }

        public virtual byte[] Tone
        {
            get
            {
                if (_tone != null) return _tone;
                using (var scope = AutofacContainer.IoCContainer.BeginLifetimeScope())
                {
                    _configurationManager = scope.Resolve<IFoundationConfigurationManager>();
                    _acousticTone = scope.Resolve<AcousticTone>();
                }
                byte address;
                // Left uses the left address and Right the right one; None and any other side fall
                // back to the left address.
                if (HiSide == EnumEarSide.Left)
                    address = _configurationManager.AcousticAddressLeft;
                else if (EnumEarSide.Right == HiSide)
                    address = _configurationManager.AcousticAddressRight;
                else
                    address = _configurationManager.AcousticAddressLeft;

                Foundation.Core.BusinessLayer.Logger.Log.TestAutomation("ARC " + ToString());
                // GetAcousticValue is applied both here and in ToString, so the logged Value is
                // the mapped byte that gets encoded, not the raw Value.
                _tone = _acousticTone.GenerateControlTone(GetAcousticValue(Value), address);
                return _tone;
            }

            set { _tone = value; }
        }

        public virtual EnumEarSide HiSide
        {
            get { return _hiSide; }

            set { _hiSide = value; }
        }

        public byte CommandId { get; set; }

        public EnumCommandClassifier Classifier { get; set; }

        public override string ToString()
        {
            return $"Classifier={Classifier}; " +
                   $"CommandID={CommandId}; " +
                   $"HiSide={HiSide}; " +
                   $"Value={GetAcousticValue(Value)}";
        }
    }
}
