/*
 * Describes a medicinal product and renders it as an HTML fragment with its manufacturer and
 * ingredients.
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using System.Collections.Generic;
using System.Linq;

namespace CDA.Viewer.Models.CDAModels
{
    //renamed for integration purposes
    //Product
    public class ProductModel:NullFlavorFieldModel
    {
        public ValueModel<string> ManufacturingCompany { get; set; }
        public string Description { get; set; }
        public string DisplayName { get; set; }
        //actually it is about Material class
        public IList<IngredientModel> Ingredients { get; set; }

        /// <summary>
        /// The company line is added only when the company renders non-empty. The ingredient line
        /// is added only when the list is non-null and has items. For example, name A with
        /// ingredients I1 and I2 and no company gives "A&lt;br&gt;Ingredients: I1, I2".
        /// </summary>
        public override string ToString()
        => DisplayName + (string.IsNullOrEmpty(ManufacturingCompany?.ToString()) ? string.Empty : $"<br>{ManufacturingCompany}") +
            (
            Ingredients != null && Ingredients.Any() 
                ? "<br>Ingredients: " + string.Join<IngredientModel>(", ", Ingredients) 
                : string.Empty);
    }
}
