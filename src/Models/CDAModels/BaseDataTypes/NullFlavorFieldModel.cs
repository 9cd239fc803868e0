namespace CDA.Viewer.Models.CDAModels.BaseDataTypes
{
    /// <summary>
    /// Base of values that the document may leave out, giving a null flavor as the reason.
    /// </summary>
    public class NullFlavorFieldModel
    {
        public NullFlavorEnum? NullFlavor { get; set; }
    }
}
