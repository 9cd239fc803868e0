namespace CDA.Viewer.Models.CDAModels.BaseDataTypes
{
    /// <summary>
    /// The HL7 administrative gender codes.
    /// </summary>
    public enum GenderCodeEnum
    {
        F,
        M,
        UN
    }
}
