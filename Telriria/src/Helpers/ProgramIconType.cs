/*
 * Icon kinds for hearing programs, covering listening situations, phone, telecoil and streaming
 * inputs. Values are implicit from zero in declaration order, so an insertion renumbers later
 * members.
 */
namespace Telriria.Helpers
{
    public enum ProgramIconType
    {
        AllAround,
        Restaurant,
        Music,
        Outdoor,
        Theatre,
        Automatic,
        CalmSituation,
        SpeechInNoise,
        ComfortInNoise,
        ComfortInEcho,
        SpeechInCar,
        BluetoothPhone,
        AutoSenseOS,
        AcousticPhone,
        DAI,
        AutoPhone,
        Church,
        Party,
        SASStreamer,
        SpouseMic,
        TelecoilLoop,
        TelecoilPhone,
        Traffic,
        Other,
        Streamer
    }
}
