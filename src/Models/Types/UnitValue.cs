/*
 * Numeric value with a unit, or a null flavor instead.
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;

namespace CDA.Viewer.Models.Types
{
    //represents c-t TS common bb
    public class UnitValue: NullFlavorFieldModel
    {
        public double Value { get; set; }
        public string Unit { get; set; }

        /// <summary>
        /// For example, 5 and "mg" give "5/mg". A set null flavor prints its name instead.
        /// </summary>
        public override string ToString()
        {
            return NullFlavor.HasValue ? NullFlavor.ToString() : ($"{Value}/{Unit}");
        }
    }
}
