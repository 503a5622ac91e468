/*
 * Converts between the app's volume scale and the SDK volume of one hearing aid, the coupled
 * hearing system, or the streamer. VolumeFromSDK sends each read and write to the hearing-aid
 * accessor or the streamer accessor, and those accessors throw InvalidOperationException when the
 * SDK cannot answer. An SDK volume of 0 means muted: NativeVolume hides it behind OldNativeVolume,
 * IsMute reports it, and unmuting writes OldNativeVolume back. UpdateFromSdk keeps OldNativeVolume
 * at the last non-zero reading.
 */
namespace Taltalin.Sdk
{
    using System;
    using Taltalin.Core;
    using Taltalin.Core.Devices;
    using Taltalin.Core.Program;
    using Shared;
    using Core.Common;
    using Core.Sound;
    using SdkManager;

    public class TaltalinVolumeCalculator : BaseVolumeCalculator
    {
        private readonly bool IsLeft;

        private readonly bool IsStreamer;

        /// <summary>
        /// Chosen once in the constructor from IsLeft; a later change of aids in the system is not
        /// reflected here.
        /// </summary>
        private readonly HearingAid HearingAid;

        private readonly string PropertyName;

        /// <summary>
        /// Last known non-zero volume, shown while muted and restored on unmute.
        /// </summary>
        private int OldNativeVolume;

        private TaltalinHearingSystem TaltalinSystem => this.System as TaltalinHearingSystem;

        internal TaltalinVolumeCalculator(BaseHearingSystem system, bool isLeft = false, bool isStreamer = false) : base(system)
        {
            this.IsLeft = isLeft;
            this.IsStreamer = isStreamer;

            if (isLeft)
            {
                this.HearingAid = this.TaltalinSystem.HearingSystem.LeftHearingAid;
            }
            else
            {
                this.HearingAid = this.TaltalinSystem.HearingSystem.RightHearingAid;
            }

            // Starts at mid-scale: 15 / 2 = 7 for a hearing aid and 19 / 2 = 9 for the streamer.
            this.OldNativeVolume = this.NativeMaxVolume / 2;
            // PropertyName and Tag both get the member name, "LeftVolume" or "RightVolume".
            this.PropertyName = this.Tag = this.IsLeft ? nameof(this.TaltalinSystem.LeftVolume) : nameof(this.TaltalinSystem.RightVolume);
        }

        internal void UpdateFromSdk()
        {
            try
            {
                int currentVolume;

                try
                {
                    currentVolume = this.VolumeFromSDK;
                }
                catch (InvalidOperationException ex)
                {
                    LogUtils.SdkLog(this, ex);
                    return;
                }

                if (currentVolume == 0)
                {
                    // discard incorrect value
                    return;
                }

                // Only non-zero readings are stored, so a mute never overwrites the level to
                // restore.
                this.OldNativeVolume = currentVolume;
            }
            catch (Exception ex)
            {
                LogUtils.SdkLog(this, ex);
            }
        }

        /// <summary>
        /// Both kinds share a minimum of 1. The maximum is 19 for the streamer and 15 for a hearing
        /// aid.
        /// </summary>
        protected override int NativeMinVolume => this.IsStreamer ? 1 : 1;

        protected override int NativeMaxVolume => this.IsStreamer ? 19 : 15;

        protected override int NativeVolume
        {
            get
            {
                int currentVolume;

                try
                {
                    currentVolume = this.VolumeFromSDK;
                }
                catch
                {
                    // When the SDK read fails, the minimum of 1 is reported instead of an error.
                    return this.NativeMinVolume;
                }

                if (currentVolume == 0)
                {
                    // While muted, the level before the mute is shown. For example, a mute applied
                    // after volume 10 still reads as 10.
                    return this.OldNativeVolume;
                }

                return currentVolume;
            }
            set => this.VolumeFromSDK = value;
        }

        public bool IsMute
        {
            get
            {
                int currentVolume;

                try
                {
                    currentVolume = this.VolumeFromSDK;
                }
                catch
                {
                    // A failed read is reported as not muted.
                    return false;
                }

                return currentVolume == 0;
            }
            set
            {
                // While disconnected, the mute request is dropped.
                if (!this.System.IsConnected)
                {
                    return;
                }

                // Unmute restores the last non-zero level, or the mid-scale start value if no
                // level was ever read.
                int newVolume = value ? 0 : this.OldNativeVolume;
                this.VolumeFromSDK = newVolume;
            }
        }

        private int VolumeFromSDK
        {
            get => this.IsStreamer ? this.StreamerVolumeFromSDK : this.HearingAidVolumeFromSDK;

            set
            {
                LogUtils.SdkLog(this, "Set VolumeFromSDK " + value);

                if (this.IsStreamer)
                {
                    this.StreamerVolumeFromSDK = value;
                }
                else
                {
                    this.HearingAidVolumeFromSDK = value;
                }
            }
        }

        private int HearingAidVolumeFromSDK
        {
            get
            {
                if (this.TaltalinSystem.SoundManager == null)
                {
                    throw new InvalidOperationException();
                }

                Maybe<Volume> currentVolume;
                // A volume-coupled configuration reads the whole system's volume; otherwise only
                // this side's aid is asked.
                if (this.TaltalinSystem.HearingSystem.Configuration.IsVolumeCoupled)
                {
                    currentVolume = this.TaltalinSystem.SoundManager.GetVolumeOfHearingSystem(this.TaltalinSystem.HearingSystem);
                }
                else
                {
                    currentVolume = this.TaltalinSystem.SoundManager.GetVolumeOfHearingAid(this.HearingAid);
                }

                if (!currentVolume)
                {
                    throw new InvalidOperationException();
                }

                return (int)currentVolume.Object;
            }

            set
            {
                // The round trip through a string accepts only 0 to 255. For example, -1 or 300
                // fails to parse and nothing is written.
                if (byte.TryParse(value.ToString(), out byte level))
                {
                    if (this.TaltalinSystem.HearingSystem.Configuration.IsVolumeCoupled)
                    {
                        // The null-conditional call makes the write do nothing when SoundManager
                        // is null, while the getter throws in that case.
                        this.TaltalinSystem.SoundManager?.SetVolumeOnHearingSystem(this.TaltalinSystem.HearingSystem, (Volume)level);
                    }
                    else
                    {
                        this.TaltalinSystem.SoundManager?.SetVolumeOnHearingAid(this.HearingAid, (Volume)level);
                    }
                }
            }
        }

        private int StreamerVolumeFromSDK
        {
            get
            {
                if (this.TaltalinSystem.SoundManager == null)
                {
                    throw new InvalidOperationException();
                }

                Maybe<StreamingVolume> streamingVolume;

                // With no active program, the comparison with false is not true, so the SDK is
                // still queried. Only a program that reports no streamer returns 0 early, and that
                // 0 then reads as muted.
                if (this.IsStreamer && this.TaltalinSystem?.ActiveProgram?.HasStreamer == false)
                {
                    return 0;
                }

                streamingVolume = default(Maybe<StreamingVolume>);

                if (this.IsStreamer)
                {
                    streamingVolume = this.TaltalinSystem.SoundManager.GetStreamingVolumeOfHearingSystem(this.TaltalinSystem.HearingSystem);
                }

                if (!streamingVolume)
                {
                    LogUtils.SdkLog(this, "Error while getting streamer volume");
                    throw new InvalidOperationException();
                }

                return (int)streamingVolume.Object;
            }

            set
            {
                // Writes are ignored by a calculator that is not the streamer.
                if (!this.IsStreamer)
                {
                    return;
                }

                this.TaltalinSystem.SoundManager?.SetStreamingVolumeOfHearingSystem(this.TaltalinSystem.HearingSystem, (StreamingVolume)value);
            }
        }
    }
}
