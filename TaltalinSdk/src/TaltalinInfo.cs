/*
 * Exposes serial numbers, model, shortened UUIDs and firmware versions of whichever device
 * BaseSDKManager currently reports as paired, read as a TaltalinHearingSystem. Firmware versions
 * are fetched only by the async Init, so they stay null until it has run. The other values are
 * read lazily on first access and cached in the backing fields. Each member dereferences that
 * paired system, so a paired Taltalin system must exist whenever they are used.
 */
namespace Taltalin.Sdk
{
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using Taltalin.Core;
    using Taltalin.Core.Configuration;
    using Taltalin.Core.Devices;
    using Shared;
    using Core.FitBit;
    using SdkManager;

    public class TaltalinInfo : Info
    {
        private string _SerialNumberLeft;
        private string _SerialNumberRight;
        private string _ModelNumber;
        private string _UUIDLeft;
        private string _UUIDRight;
        private string _FirmwareRevisionLeft;
        private string _FirmwareRevisionRight;

        /// <summary>
        /// Resolved on every access, not stored, so the cached fields below can outlive a change of
        /// paired device.
        /// </summary>
        private TaltalinHearingSystem TaltalinSystem => BaseSDKManager.Instance.PairedDevice as TaltalinHearingSystem;

        internal TaltalinInfo()
        {
        }

        internal async Task Init()
        {
            // A side without an aid is skipped, and a failed read leaves that side's revision
            // null.
            if (this.TaltalinSystem.HasLeft)
            {
                Maybe<FirmwareVersion> fLeft = await this.TaltalinSystem.InformationManager.GetFirmwareVersion(this.TaltalinSystem.HearingSystem.LeftHearingAid);
                if (fLeft)
                {
                    this._FirmwareRevisionLeft = (string)fLeft.Object;
                }
            }

            if (this.TaltalinSystem.HasRight)
            {
                Maybe<FirmwareVersion> fRight = await this.TaltalinSystem.InformationManager.GetFirmwareVersion(this.TaltalinSystem.HearingSystem.RightHearingAid);
                if (fRight)
                {
                    this._FirmwareRevisionRight = (string)fRight.Object;
                }
            }
        }

        public override string SerialNumberLeft
        {
            get
            {
                // A missing left aid returns null without caching, so the serial is picked up once
                // the aid appears.
                if (!this.TaltalinSystem.HasLeft)
                {
                    return null;
                }

                if (this._SerialNumberLeft == null)
                {
                    this._SerialNumberLeft = this.TaltalinSystem.HearingSystem.LeftHearingAid.SerialNumber;
                }

                return this._SerialNumberLeft;
            }
        }

        public override string SerialNumberRight
        {
            get
            {
                if (!this.TaltalinSystem.HasRight)
                {
                    return null;
                }

                if (this._SerialNumberRight == null)
                {
                    this._SerialNumberRight = this.TaltalinSystem.HearingSystem.RightHearingAid.SerialNumber;
                }

                return this._SerialNumberRight;
            }
        }

        public override string ModelNumber
        {
            get
            {
                if (this._ModelNumber == null)
                {
                    // Cached on first read. A null model is not cached, so the next read asks
                    // again.
                    this._ModelNumber = this.TaltalinSystem.MainHearingAid.Model;
                }

                return this._ModelNumber;
            }
        }

        public override string UUIDLeft
        {
            get
            {
                // Only a present left aid with a GUID is formatted. Otherwise null is returned and
                // the read is retried on the next access.
                if (this._UUIDLeft == null && this.TaltalinSystem.HasLeft && this.TaltalinSystem.HearingSystem?.LeftHearingAid?.Guid != null)
                {
                    var rawGuid = this.TaltalinSystem.HearingSystem.LeftHearingAid.Guid.ToString();
                    this._UUIDLeft = this.FormatGuid(rawGuid);
                }

                return this._UUIDLeft;
            }
        }

        /// <summary>
        /// Keeps the last dash-separated group, uppercases it and inserts a colon after every pair
        /// of characters except the final pair. Example: a group "0a1b2c3d4e5f" becomes
        /// "0A:1B:2C:3D:4E:5F".
        /// </summary>
        private string FormatGuid(string rawGuid)
        {
            var lastGroup = rawGuid.Split("-").LastOrDefault()?.ToUpperInvariant();

            if (lastGroup != null)
            {
                // The lookahead stops a colon from being added after the last two characters.
                return Regex.Replace(lastGroup, "..(?!$)", "$0:");
            }

            return null;
        }

        public override string UUIDRight
        {
            get
            {
                if (this._UUIDRight == null && this.TaltalinSystem.HasRight && this.TaltalinSystem.HearingSystem?.RightHearingAid?.Guid != null)
                {
                    var rawGuid = this.TaltalinSystem.HearingSystem.RightHearingAid.Guid.ToString();
                    this._UUIDRight = this.FormatGuid(rawGuid);
                }

                return this._UUIDRight;
            }
        }

        /// <summary>
        /// Null until Init has completed a successful read for the left side.
        /// </summary>
        public override string FirmwareRevisionLeft => this._FirmwareRevisionLeft;

        public override string FirmwareRevisionRight => this._FirmwareRevisionRight;
    }
}
