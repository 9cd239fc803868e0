namespace CDA.Viewer.Models.CDAModels.BaseDataTypes
{
    /// <summary>
    /// A value from the document, or the null flavor that stands in its place.
    /// </summary>
    public class ValueModel<T> : NullFlavorFieldModel
    {
        public T Value { get; set; }

        public override string ToString()
        {
            // A null flavor replaces the value in the text.
            return NullFlavor.HasValue ? NullFlavor.ToString() : ($"{Value}");
        }
    }
}
