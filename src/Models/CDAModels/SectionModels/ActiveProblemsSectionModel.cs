/*
 * Section for active-problem entries, adding nothing beyond SectionWithEntriesModel's entry list.
 */
namespace CDA.Viewer.Models.CDAModels.SectionModels
{
    public class ActiveProblemsSectionModel : SectionWithEntriesModel
    {
        public ActiveProblemsSectionModel(string type, string title, string renderedText) : base(type, title, renderedText)
        {
        }
    }
}
