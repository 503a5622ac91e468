/*
 * Wraps the first of a set of native programs as an SDK program. The constructor builds a feature
 * map from the supported features that this first program describes, with each feature built over
 * the whole set. When HasBassMiddleTreble holds, it also builds a tone-control volume with bass
 * and treble calculators, adding a middle one only if the main instrument's gain info supports it.
 * HasStreamer starts from the native program's device flag and is then updated by the system's
 * streaming-source events.
 */
using System.Collections.Generic;
using SdkManager;
using System.Linq;

using SdkManager.Mvvm;

namespace Dranoza.Sdk
{
    public class GnProgram : BaseProgram
    {
        /// <summary>
        /// Keyed by SDK feature type; filled only in the constructor and returned as-is by
        /// Features.
        /// </summary>
        readonly Dictionary<SdkManager.FeatureType, IFeature> _FeaturesByName = new Dictionary<SdkManager.FeatureType, IFeature>();

        readonly Model.IProgram NativeProgram;

        readonly GnHearingSystem GnSystem;

        /// <summary>
        /// Stays null when HasBassMiddleTreble is false at construction, which makes the
        /// BassMiddleTrebleVolume getter fall back to the base value.
        /// </summary>
        BassMiddleTrebleVolume _BassMiddleTrebleVolume;

        internal GnProgram(IEnumerable<Model.IProgram> nativePrograms, GnHearingSystem gnSystem) : base(gnSystem)
        {
            // GnSystem and NativeProgram must be assigned before HasBassMiddleTreble is read
            // below, because that property reads both.
            GnSystem = gnSystem;
            NativeProgram = nativePrograms?.FirstOrDefault();

            // Written to the field directly, so this initial value goes through no SetProperty
            // call.
            _HasStreamer = NativeProgram.HasDevice;
            GnSystem.OnStreamingSourceChanged += HearingSystem_OnStreamingSourceChanged;

            foreach (var feature in GnFeature.SupportedFeatures)
            {
                // feature.Value is the native name looked up on the first program; a null
                // descriptor means this program lacks the feature, and it is left out of the map.
                Model.FeatureDescriptor featureDescriptor = NativeProgram.GetFeatureDescriptorForFeatureWithName(feature.Value);
                if (featureDescriptor != null)
                {
                    GnFeature libFeature = new GnFeature(featureDescriptor, nativePrograms);
                    // Add throws on a repeated key, so each FeatureType may occur only once in
                    // SupportedFeatures.
                    _FeaturesByName.Add(feature.Key, libFeature);
                }
            }

            if (HasBassMiddleTreble)
            {
                _BassMiddleTrebleVolume = new GnBassMiddleTrebleVolume(gnSystem);
                _BassMiddleTrebleVolume.BassVolumeCalculator = new GnBassMiddleTrebleVolumeCalculator(gnSystem, BassMiddleTrebleType.Bass);
                _BassMiddleTrebleVolume.TrebleVolumeCalculator = new GnBassMiddleTrebleVolumeCalculator(gnSystem, BassMiddleTrebleType.Treble);

                // HasMiddle and the middle calculator follow the same MiddleSupported flag, so the
                // middle calculator exists exactly when HasMiddle is true.
                _BassMiddleTrebleVolume.HasMiddle = GnSystem.MainInstrument.GainInfo.MiddleSupported;
                if(GnSystem.MainInstrument.GainInfo.MiddleSupported)
                {
                    _BassMiddleTrebleVolume.MiddleVolumeCalculator = new GnBassMiddleTrebleVolumeCalculator(gnSystem, BassMiddleTrebleType.Middle);
                }
            }
        }

        public override string Name
        {
            get
            {
                return NativeProgram.OriginalName;
            }
        }

        public override int Id { get { return (int)NativeProgram.Index; } }

        public override ProgramType ProgramType
        {
            get
            {
                if (NativeProgram == null)
                {
                    return ProgramType.Undefined;
                }

                // Maps the native environment id to a program type; ids 8, 10, 11, 12, 120 and
                // 121, and any id not listed, give Undefined.
                switch (NativeProgram.UnifiedEnvironmentId)
                {
                    case 1:
                        return ProgramType.Program;     //Comfort
                    case 2:
                        return ProgramType.Music;       //Music
                    case 3:
                        return ProgramType.Restaurant;  //Restaurant
                    case 4:
                        return ProgramType.Phone;       //Phone    
                    case 5:
                        return ProgramType.Program_P10; // P10 - Comfort	
                    case 6:
                        return ProgramType.Program_Universal; // P11 - Quiet		
                    case 7:
                        return ProgramType.AuracastProgram; //secondary streaming proagram
                    case 8:
                        return ProgramType.Undefined;  //p12 - in the works	
                    case 9:
                        return ProgramType.Educam;     //Educam
                    case 10:
                        return ProgramType.Undefined;  //p14 -in the works
                    case 11:
                        return ProgramType.Undefined;  //contrast relief - in the works
                    case 12:
                        return ProgramType.Undefined;  //contrast boost - in the works
                    case 50:
                        return ProgramType.Offline;    //OFFLINE mode
                    case 51:
                        return ProgramType.Program_LoudPlace; // P13 - Loud Place		
                    case 52:
                        return ProgramType.Streaming_RemoteMic;    //REMOTE MIC - Self Streaming
                    case 100:
                        return ProgramType.TrackerTone;    //TRACKER TONE
                    case 110:
                        return ProgramType.Streaming_All;       //AURACAST SUPPORT
                    case 111:
                        return ProgramType.Streaming_MFI_ASHA;       //BLUETOOTH SUPPORT
                    case uint id when (id >= 120 && id <= 121):
                        return ProgramType.Undefined;      //Advanced Digital Assistant - in the works
                    default:
                        return ProgramType.Undefined;
                }
            }
        }

        public override bool IsAutoProgram
        {
            get
            {
                return NativeProgram.IsAutoProgram;
            }
        }

        public override Dictionary<FeatureType, IFeature> Features
        {
            get
            {
                return _FeaturesByName;
            }
        }

        bool _HasStreamer;
        public override bool HasStreamer
        {
			get
			{
				return _HasStreamer;
			}
			protected set
			{
				// Unlike the constructor's direct field write, changes from streaming events go
				// through SetProperty.
				SetProperty(ref _HasStreamer, value);
			}
        }

		/// <summary>
		/// Recomputes HasStreamer for the new source: remote mic turns it off, None restores the
		/// native program's device flag, and Current turns it on. The secondary-program and phone
		/// sources turn it on only for the matching streaming program type, and a source not listed
		/// leaves the value unchanged.
		/// </summary>
		void HearingSystem_OnStreamingSourceChanged(StreamingSource source)
		{
            switch (source)
            {
                case StreamingSource.RemoteMic:
                    HasStreamer = false;
                    break;

                case StreamingSource.None:
                    HasStreamer = NativeProgram.HasDevice;
                    break;

                case StreamingSource.Current:
                    HasStreamer = true;
                    break;

                case StreamingSource.SecondaryProgram:
                    // ProgramType is recomputed from the native id on each read.
                    HasStreamer = ProgramType == ProgramType.Streaming_All;
                    break;

                case StreamingSource.Phone:
                    HasStreamer = ProgramType == ProgramType.Streaming_MFI_ASHA;
                    break;
            }
		}

        public override bool HasBassMiddleTreble
        {
            get
            {
                // This is false only when all three hold: the instrument is P6, the program is the
                // NotUsed one, and gain info is not enabled. Any one of them failing makes it true.
                // A null chain compares as not equal, so it also counts toward true.
                return GnSystem?.MainInstrument?.Info.IsP6 == false
                    || NativeProgram?.Index != Model.ProgramIndex.NotUsed
                    || GnSystem?.MainInstrument?.GainInfoEnabled == true;
            }
        }

        public override BassMiddleTrebleVolume BassMiddleTrebleVolume
        {
            get
            {
                return _BassMiddleTrebleVolume ?? base.BassMiddleTrebleVolume;
            }
        }
    }
}
