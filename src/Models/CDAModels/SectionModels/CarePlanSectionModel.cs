/*
 * Section for care-plan entries; TextSectionsMapperProfiles maps it from XML.
 */
namespace CDA.Viewer.Models.CDAModels.SectionModels
{
    public class CarePlanSectionModel : SectionWithEntriesModel
    {
        public CarePlanSectionModel(string type, string title, string renderedText) : base(type, title, renderedText)
        {
        }
    }
}
