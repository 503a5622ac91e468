/*
 * Plain data holder for one fit-bit package: an operation time counter, an own-voice raw value,
 * six class raw values, wind, and maximum and mean level.
 */
namespace Taltalin.Core.FitBit
{
    public class FitBitPackage
    {
        public int OperationTimeCounter { get; set; }
        public int OwnVoiceRaw { get; set; }
        public double Wind { get; set; }
        public int Class6Raw { get; set; }
        public int Class5Raw { get; set; }
        public int Class4Raw { get; set; }
        public int Class3Raw { get; set; }
        public int Class2Raw { get; set; }
        public int Class1Raw { get; set; }
        public double LevelMax { get; set; }
        public double LevelMean { get; set; }
    }
}
