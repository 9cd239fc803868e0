/*
 * Holds one ingredient's name, per-unit quantity and package size, formatted as one display
 * string.
 */
using CDA.Viewer.Models.Types;

namespace CDA.Viewer.Models.CDAModels
{
    //renamed for integration purposes
    //Material
    public class IngredientModel
    {
        public string DisplayName { get; set; }
        public UnitValue PerUnitQuantity { get; set; }
        public UnitValue PackageSize { get; set; }

        /// <summary>
        /// Null quantities print as empty text, giving for example "Name(/)".
        /// </summary>
        public override string ToString()
            => $"{DisplayName}({PerUnitQuantity}/{PackageSize})";
    }
}
