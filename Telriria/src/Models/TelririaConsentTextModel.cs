/*
 * Holds a consent id and its text content for JSON mapping.
 */
using System;
using Newtonsoft.Json;

namespace Telriria.Models
{
    [Serializable]
    public class TelririaConsentTextModel
    {
        public string consentId { get; set; }
        public string content { get; set; }
    }
}
