/*
 * Section whose entries are substance administrations, meaning immunizations.
 */
namespace CDA.Viewer.Models.CDAModels.SectionModels
{
    //contains SubstanceAdministrationEntryModel
    public class ImmunizationSectionModel : SectionWithEntriesModel
    {
        public ImmunizationSectionModel(string type, string title, string renderedText) : base(type, title, renderedText)
        {
        }
    }
}
