namespace Foundation.Core.BusinessLayer.Commands
{
    /// <summary>
    /// The four equalizer bands, lowest first; the acoustic layer numbers them, the Bluetooth LE
    /// layer names them by filter.
    /// </summary>
    public enum EnumFourBandEqualizer : byte
    {
        BandOne = 0,
        BandTwo = 1,
        BandThree = 2,
        BandFour = 3,

        HighPass = BandOne,
        Low = BandTwo,
        High = BandThree,
        Volume = BandFour
    }
}
