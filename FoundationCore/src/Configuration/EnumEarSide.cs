namespace Foundation.Core.BusinessLayer.Configuration
{
    /// <summary>
    /// Side of a hearing instrument. A device's ear byte is cast to it (0 is left, 1 is right).
    /// Callers name the same side under several spellings; each spelling is the same member.
    /// </summary>
    public enum EnumEarSide
    {
        Left = 0,
        Right = 1,
        Both = 2,
        None = 3,

        LeftEar = Left,
        EarSideLeft = Left,
        LEFT = Left,

        RightEar = Right,
        EarSideRight = Right,
        RIGHT = Right,

        BothEar = Both,
        EarSideBoth = Both,
        E_SIDE_BOTH = Both,
        Bilateral = Both,
        Binaural = Both,
        Binuaral = Both,
        TwoHiBoth = Both,
        PairedAcrossSides = Both,
        BinuaralOrEitherLeftOrRight = Both,

        Unknown = None,
        EarSideUnknown = None,
        UNDEFINED = None,
        Error = None
    }
}
