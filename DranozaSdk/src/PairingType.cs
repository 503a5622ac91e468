/*
 * Internal set of pairing categories, with Undecided as the first value.
 */
namespace Dranoza.Sdk
{
    internal enum PairingType
    {
        Undecided,
        NotPairable,
        Mfi,
        BondFirst,
        ConnectionManagerOnly,
        Storage
    }
}
