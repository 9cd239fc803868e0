namespace CDA.Viewer.Models.CDAModels.BaseDataTypes
{
    /// <summary>
    /// The HL7 null flavors: why a value is missing.
    /// </summary>
    public enum NullFlavorEnum
    {
        NI,
        INV,
        DER,
        OTH,
        PINF,
        NINF,
        UNC,
        MSK,
        NA,
        UNK,
        ASKU,
        NAV,
        NASK,
        NAVU,
        QS,
        TRC,
        NP
    }
}
