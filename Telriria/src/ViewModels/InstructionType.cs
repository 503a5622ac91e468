/*
 * Instruction kinds for MFi pairing and for unpairing on Android, MFi or non-MFi.
 */
namespace Telriria.ViewModels
{
    public enum InstructionType
    {
        MFiPairing,
        UnpairDroid,
        UnpairMFi,
        Unpair_Not_MFi
    }
}
