/*
 * Frequency for a named item; it uses a space, not a slash, and omits ItemName.
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;

namespace CDA.Viewer.Models.Types.Frequency
{
    public class NamedItemFrequency : UnitValue, IFrequency
    {
        public string ItemName { get; set; }

        public override string ToString()
        {
            return NullFlavor.HasValue ? NullFlavor.ToString() : ($"{Value} {Unit}");
        }
    }
}
