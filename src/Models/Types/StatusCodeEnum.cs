namespace CDA.Viewer.Models.Types
{
    /// <summary>
    /// The HL7 act status codes.
    /// </summary>
    public enum StatusCodeEnum
    {
        Normal,
        Aborted,
        Active,
        Cancelled,
        Completed,
        Held,
        New,
        Suspended,
        Nullified,
        Obsolete
    }
}
