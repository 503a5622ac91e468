/*
 * Contract for pairing and for producing a one-byte pairing address.
 */
namespace Acoustic.Core.BusinessLayer.AcousticInterface
{
    public interface IAcousticPairingManager
    {
        void Pair();
        byte GetPairingAddress();
    }
}
