/*
 * Section for past-illness entries, adding nothing beyond the inherited entry list.
 */
namespace CDA.Viewer.Models.CDAModels.SectionModels
{
    public class PastIllnessesSectionModel : SectionWithEntriesModel
    {
        public PastIllnessesSectionModel(string type, string title, string renderedText) : base(type, title, renderedText)
        {
        }
    }
}
