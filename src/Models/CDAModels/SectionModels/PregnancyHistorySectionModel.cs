/*
 * Section for pregnancy-history entries, adding nothing beyond the inherited entry list.
 */
namespace CDA.Viewer.Models.CDAModels.SectionModels
{
    public class PregnancyHistorySectionModel : SectionWithEntriesModel
    {
        public PregnancyHistorySectionModel(string type, string title, string renderedText) : base(type, title, renderedText)
        {
        }
    }
}
