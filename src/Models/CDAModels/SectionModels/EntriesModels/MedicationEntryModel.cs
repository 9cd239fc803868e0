/*
 * Medication entry with a dosing frequency and an interval time.
 */
namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    public class MedicationEntryModel:SubstanceAdministrationModel
    {
        public Types.Frequency.IFrequency DosingFrequency { get; set; }
        /// <summary>
        /// `new` hides the inherited single time, so code reading through a base reference sees
        /// that one.
        /// </summary>
        public new Types.TimeInterval EffectiveTime { get; set; }

        public MedicationEntryModel(System.Collections.Generic.IList<SectionEntryBaseModel> relatedEntries, Types.ReferencedText narrativeText) : base(relatedEntries, narrativeText)
        {
            // Runs after the base constructor, so it replaces "_SubstanceEntryContent".
            SetContentPartialViewName("_MedicationEntryContent");
        }
    }
}
