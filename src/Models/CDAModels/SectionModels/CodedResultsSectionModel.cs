/*
 * Section for coded result entries, adding nothing beyond SectionWithEntriesModel's entry list.
 */
namespace CDA.Viewer.Models.CDAModels.SectionModels
{
    public class CodedResultsSectionModel : SectionWithEntriesModel
    {
        public CodedResultsSectionModel(string type, string title, string renderedText) : base(type, title, renderedText)
        {
        }
    }
}
