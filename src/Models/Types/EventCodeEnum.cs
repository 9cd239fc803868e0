namespace CDA.Viewer.Models.Types
{
    /// <summary>
    /// The HL7 timing event codes, such as AC (before meal) or WAKE (after waking).
    /// </summary>
    public enum EventCodeEnum
    {
        AC,
        ACD,
        ACM,
        ACV,
        C,
        CD,
        CM,
        CV,
        HS,
        IC,
        ICD,
        ICM,
        ICV,
        PC,
        PCD,
        PCM,
        PCV,
        WAKE
    }
}
