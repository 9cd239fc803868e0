/*
 * Section for surgery entries, adding nothing beyond the inherited list.
 */
namespace CDA.Viewer.Models.CDAModels.SectionModels
{
    public class SurgeriesSectionModel : SectionWithEntriesModel
    {
        public SurgeriesSectionModel(string type, string title, string renderedText) : base(type, title, renderedText)
        {
        }
    }
}
