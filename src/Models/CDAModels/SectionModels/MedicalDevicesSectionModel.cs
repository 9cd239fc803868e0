/*
 * Section for medical-device entries, adding nothing beyond the inherited entry list.
 */
namespace CDA.Viewer.Models.CDAModels.SectionModels
{
    public class MedicalDevicesSectionModel : SectionWithEntriesModel
    {
        public MedicalDevicesSectionModel(string type, string title, string renderedText) : base(type, title, renderedText)
        {
        }
    }
}
