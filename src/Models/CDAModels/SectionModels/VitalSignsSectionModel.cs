/*
 * Section for vital-sign entries, adding nothing beyond the inherited list.
 */
namespace CDA.Viewer.Models.CDAModels.SectionModels
{
    public class VitalSignsSectionModel : SectionWithEntriesModel
    {
        public VitalSignsSectionModel(string type, string title, string renderedText) : base(type, title, renderedText)
        {
        }
    }
}
