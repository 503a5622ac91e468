/*
 * Search options; the facade hands ScanTimeoutInMs to the scan manager before searching.
 */
namespace Taltalin.Core.Connection
{
    public struct GetAvailableHearingSystemsArgs
    {
        public int ScanTimeoutInMs { get; set; }
    }
}
