/*
 * Section for medication entries, adding nothing beyond SectionWithEntriesModel's entry list.
 */
using CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels;

namespace CDA.Viewer.Models.CDAModels.SectionModels
{
    public class MedicationSummarySectionModel:SectionWithEntriesModel
    {
        public MedicationSummarySectionModel(string type, string title, string renderedText) : base(type, title, renderedText)
        {
        }        
    }
}
