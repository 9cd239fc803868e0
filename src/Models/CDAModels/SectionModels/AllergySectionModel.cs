/*
 * Section for allergy entries, adding nothing beyond SectionWithEntriesModel's entry list.
 */
namespace CDA.Viewer.Models.CDAModels.SectionModels
{
    public class AllergySectionModel : SectionWithEntriesModel
    {
        public AllergySectionModel(string type, string title, string renderedText) : base(type, title, renderedText)
        {
        }
    }
}
