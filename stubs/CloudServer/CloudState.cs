// Stand-in for the cloud backend: what the server knows, kept in memory and built only from the
// requests it was sent and the firmware the host or a test offered.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace CloudServer
{
    public class CloudState
    {
        public TimeSpan TokenLifetime { get; set; } = TimeSpan.FromHours(1);
        public int RfuServiceStatus { get; set; } = 1;
        public string ConsentID { get; set; } = "consent-1";
        public string ConsentMessage { get; set; } = "";
        public string OptionalConsentMessage { get; set; } = "";

        /// <summary>Client licences issued, each valid until renewed.</summary>
        public ConcurrentDictionary<string, bool> Licenses { get; } = new ConcurrentDictionary<string, bool>();

        /// <summary>Access token to its expiry; refresh token to its access token.</summary>
        public ConcurrentDictionary<string, DateTimeOffset> AccessTokens { get; } = new ConcurrentDictionary<string, DateTimeOffset>();
        public ConcurrentDictionary<string, string> RefreshTokens { get; } = new ConcurrentDictionary<string, string>();

        /// <summary>Registered devices by device id, as last sent.</summary>
        public ConcurrentDictionary<string, JsonObject> Devices { get; } = new ConcurrentDictionary<string, JsonObject>();

        /// <summary>The patient's last consent answer per hearing instrument id.</summary>
        public ConcurrentDictionary<string, JsonObject> Consents { get; } = new ConcurrentDictionary<string, JsonObject>();

        /// <summary>Firmware offered: RFUID, FirmwareVersion, RFUType, HIID, MarketingInfo, PackageData.</summary>
        public ConcurrentDictionary<string, JsonObject> Firmware { get; } = new ConcurrentDictionary<string, JsonObject>();

        /// <summary>Update states reported per hearing instrument id, in order.</summary>
        public ConcurrentDictionary<string, List<JsonObject>> UpdateReports { get; } = new ConcurrentDictionary<string, List<JsonObject>>();

        public ConcurrentDictionary<string, bool> Challenges { get; } = new ConcurrentDictionary<string, bool>();
        public ConcurrentBag<JsonObject> DeviceHistoryRecords { get; } = new ConcurrentBag<JsonObject>();

        public void OfferFirmware(JsonObject rfu)
        {
            Firmware[(string)rfu["RFUID"]] = rfu;
        }

        public string IssueLicense()
        {
            var license = "LIC-" + NewId();
            Licenses[license] = true;
            return license;
        }

        public JsonObject IssueToken()
        {
            var access = NewId();
            var refresh = NewId();
            var expires = DateTimeOffset.UtcNow + TokenLifetime;
            AccessTokens[access] = expires;
            RefreshTokens[refresh] = access;
            return new JsonObject { ["AccessToken"] = access, ["RefreshToken"] = refresh, ["ExpiresOn"] = expires };
        }

        public bool IsTokenValid(string access)
        {
            return access != null && AccessTokens.TryGetValue(access, out var expires) && DateTimeOffset.UtcNow < expires;
        }

        /// <summary>The server forgets every token it issued, as after a restart.</summary>
        public void RevokeTokens()
        {
            AccessTokens.Clear();
            RefreshTokens.Clear();
        }

        /// <summary>The registered hearing instrument with this id, on any device.</summary>
        public JsonObject FindHearingInstrument(string hiid)
        {
            return Devices.Values.SelectMany(d => (d["HearingInstruments"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                                 .LastOrDefault(h => (string)h["HIID"] == hiid);
        }

        public static string NewId()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }
    }
}
