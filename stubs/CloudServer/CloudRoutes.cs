// Stand-in for the cloud backend: the route table. Each entry is the verb, the path, whether a
// valid access token is needed, and the handler, which computes its reply from the request and
// the server state. New routes are added as entries here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;
using static CloudServer.CloudServerApp;

namespace CloudServer
{
    public static class CloudRoutes
    {
        public static readonly List<Route> Table = new List<Route>
        {
            // Authentication and licences
            new Route("GET", "api/device/token", false, Token),
            new Route("GET", "api/dtsvc", false, r => Ok(JsonValue.Create(DateTimeOffset.UtcNow))),
            new Route("POST", "api/telekey/getclientlicense", true, r => Ok(JsonValue.Create(r.State.IssueLicense()))),
            new Route("POST", "api/telekey/renew", true, RenewLicense),

            // Device
            new Route("POST", "api/device/register", true, RegisterDevice),
            new Route("POST", "api/device/hi", true, RegisterDevice),
            new Route("GET", "api/device/challenge", true, Challenge),
            new Route("POST", "api/device/challenge", true, Challenge),
            new Route("POST", "api/dhr", true, DeviceHistoryRecord),

            // Consent
            new Route("POST", "api/consent", true, r => Ok(new JsonObject { ["ConsentID"] = r.State.ConsentID, ["ConsentMessage"] = r.State.ConsentMessage, ["OptionalConsentMessage"] = r.State.OptionalConsentMessage })),
            new Route("POST", "api/patient", true, SaveConsent),
            new Route("POST", "api/patient/update", true, SaveConsent),
            new Route("POST", "api/patient/consent", true, r => ConsentText(r, "consentID", "optionalConsentChosen")),
            new Route("POST", "api/patient/consentstatus", true, r => ConsentText(r, "status", "optionalConsentChosen")),

            // Remote firmware update
            new Route("GET", "api/RFU/servicestatus", true, r => Ok(new JsonObject { ["RFUStatus"] = r.State.RfuServiceStatus })),
            new Route("POST", "api/device/rfuallowed", true, RfuAllowed),
            new Route("GET", "api/RFU/getrfustatus", true, RfuStatus),
            new Route("POST", "api/RFU/getreleasenotes", true, ReleaseNotes),
            new Route("POST", "api/RFU/download", true, Download),
            new Route("POST", "api/RFU/hieventupdate", true, ReportUpdate),
        };

        /// <summary>
        /// A licence (Base64, "License" scheme) that is empty or one this server issued gets a new
        /// token; so does a known refresh token, which is used up.
        /// </summary>
        private static IResult Token(CloudRequest r)
        {
            var refresh = r.Query("RefreshToken");
            if (refresh != null)
            {
                return r.State.RefreshTokens.TryRemove(refresh, out var access) && r.State.AccessTokens.TryRemove(access, out _)
                    ? Ok(r.State.IssueToken())
                    : Error(HttpStatusCode.Unauthorized, "SEC_02", "The refresh token is unknown.");
            }
            var authorization = r.Header("Authorization") ?? "";
            if (!authorization.StartsWith("License"))
            {
                return Error(HttpStatusCode.Unauthorized, "SEC_05", "The licence is missing.");
            }
            string license;
            try
            {
                license = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(7).Trim()));
            }
            catch (FormatException)
            {
                return Error(HttpStatusCode.Unauthorized, "SEC_06", "The licence can't be read.");
            }
            return license.Length == 0 || r.State.Licenses.ContainsKey(license)
                ? Ok(r.State.IssueToken())
                : Error(HttpStatusCode.Unauthorized, "SEC_06", "The licence is not valid.");
        }

        /// <summary>
        /// The expired licence arrives as Base64 of its text; a licence this server issued is
        /// replaced by a new one.
        /// </summary>
        private static IResult RenewLicense(CloudRequest r)
        {
            string old;
            try
            {
                old = Encoding.UTF8.GetString(Convert.FromBase64String((string)r.Body ?? ""));
            }
            catch (FormatException)
            {
                old = null;
            }
            if (old == null || !r.State.Licenses.TryRemove(old, out _))
            {
                return Error(HttpStatusCode.BadRequest, "SEC_06", "The licence to renew is not valid.");
            }
            return Ok(JsonValue.Create(r.State.IssueLicense()));
        }

        /// <summary>
        /// Stores the device with its hearing instruments; a device without an id gets a new one.
        /// </summary>
        private static IResult RegisterDevice(CloudRequest r)
        {
            if (r.Body is not JsonObject device)
            {
                return Error(HttpStatusCode.BadRequest, "DEV_01", "No device was sent.");
            }
            var id = (string)device["DeviceID"];
            if (string.IsNullOrEmpty(id))
            {
                id = CloudState.NewId();
                device["DeviceID"] = id;
            }
            r.State.Devices[id] = device;
            return Ok(device.DeepClone());
        }

        /// <summary>
        /// A new random challenge (Base64), remembered until a record answers it.
        /// </summary>
        private static IResult Challenge(CloudRequest r)
        {
            var challenge = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
            r.State.Challenges[challenge] = true;
            return Results.Text(challenge, "text/plain");
        }

        /// <summary>
        /// Keeps a device history record package; it must hold at least one entry with a payload.
        /// </summary>
        private static IResult DeviceHistoryRecord(CloudRequest r)
        {
            var contents = r.Body?["PackageContents"] as JsonArray;
            if (contents == null || contents.Count == 0 || contents.Any(c => string.IsNullOrEmpty((string)c?["PayLoadContent"])))
            {
                return Error(HttpStatusCode.BadRequest, "DHR_01", "The record package holds no record.");
            }
            r.State.DeviceHistoryRecords.Add((JsonObject)r.Body);
            return Ok();
        }

        /// <summary>
        /// Records the consent answer for each hearing instrument sent (right and left).
        /// </summary>
        private static IResult SaveConsent(CloudRequest r)
        {
            if (r.Body is not JsonObject answer || (string)answer["consentID"] != r.State.ConsentID)
            {
                return Error(HttpStatusCode.BadRequest, "CON_01", "The consent is unknown.");
            }
            foreach (var side in new[] { "hiModRight", "hiModLeft" })
            {
                var hiid = (string)answer[side]?["HIID"];
                if (!string.IsNullOrEmpty(hiid))
                {
                    r.State.Consents[hiid] = (JsonObject)answer.DeepClone();
                }
            }
            return Ok();
        }

        /// <summary>
        /// The answer stored for the instrument as "first|second" text; an instrument without an
        /// answer gives "|".
        /// </summary>
        private static IResult ConsentText(CloudRequest r, string first, string second)
        {
            var hiid = (string)r.Body?["hi"]?["HIID"];
            r.State.Consents.TryGetValue(hiid ?? "", out var answer);
            return Results.Text($"{answer?[first]}|{answer?[second]}", "text/plain");
        }

        private static IResult RfuAllowed(CloudRequest r)
        {
            return (bool?)r.Body?["IsRFUEnabled"] == true
                ? Ok()
                : Error(HttpStatusCode.BadRequest, "RFU_1601", "The hearing instrument is not set up for remote firmware updates.");
        }

        /// <summary>
        /// The firmware offered for the instrument, with the instrument as registered; nothing when
        /// none is offered, RFU_1604 when the instrument already runs that version.
        /// </summary>
        private static IResult RfuStatus(CloudRequest r)
        {
            var hiid = r.Query("HIID");
            var offer = r.State.Firmware.Values.FirstOrDefault(f => (string)f["HIID"] == hiid);
            if (offer == null)
            {
                return Results.Ok();
            }
            var hi = r.State.FindHearingInstrument(hiid);
            if (hi != null && (string)hi["FirmwareVersion"] == (string)offer["FirmwareVersion"])
            {
                return Error(HttpStatusCode.BadRequest, "RFU_1604", "The hearing instrument already runs this firmware.");
            }
            var status = (JsonObject)offer.DeepClone();
            status.Remove("PackageData");
            status["HearingInstrument"] = hi?.DeepClone() ?? new JsonObject { ["HIID"] = hiid };
            return Ok(status);
        }

        private static IResult ReleaseNotes(CloudRequest r)
        {
            var version = (string)r.Body?["FirmwareVersion"];
            var notes = r.State.Firmware.Values.Where(f => (string)f["FirmwareVersion"] == version)
                         .Select(f => (JsonNode)new JsonObject { ["FirmwareVersion"] = version, ["MarketingInfo"] = (string)f["MarketingInfo"] });
            return Ok(new JsonArray(notes.ToArray()));
        }

        /// <summary>
        /// The offered firmware with its package; RFU_1613 for an update that is not offered.
        /// </summary>
        private static IResult Download(CloudRequest r)
        {
            var rfuId = (string)r.Body?["RFUID"] ?? "";
            if (!r.State.Firmware.TryGetValue(rfuId, out var offer))
            {
                return Error(HttpStatusCode.NotFound, "RFU_1613", "No new firmware is available.");
            }
            var package = (JsonObject)offer.DeepClone();
            package["HearingInstrument"] = r.State.FindHearingInstrument((string)offer["HIID"])?.DeepClone();
            return Ok(package);
        }

        private static IResult ReportUpdate(CloudRequest r)
        {
            var hiid = (string)r.Body?["HearingInstrument"]?["HIID"];
            if (string.IsNullOrEmpty(hiid) || r.Body?["RFUID"] == null)
            {
                return Error(HttpStatusCode.BadRequest, "RFU_1602", "The update report names no instrument or update.");
            }
            var reports = r.State.UpdateReports.GetOrAdd(hiid, _ => new List<JsonObject>());
            lock (reports)
            {
                reports.Add((JsonObject)r.Body.DeepClone());
            }
            return Ok();
        }
    }
}
