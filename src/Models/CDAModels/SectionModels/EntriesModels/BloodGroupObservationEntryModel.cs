/*
 * Observation entry carrying one or more observed blood-group values. Its base fields are copied
 * from an already mapped observation.
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using System.Collections.Generic;

namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    public class BloodGroupObservationEntryModel : ObservationEntryModel
    {
        public IList<ValueModel<string>> ObservedBloodGroup { get; set; }

        public BloodGroupObservationEntryModel(ObservationEntryModel baseObservation) : base(baseObservation)
        {
        }
    }
}
