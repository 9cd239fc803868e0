/*
 * Single vital-sign observation with a measured unit value.
 */
using CDA.Viewer.Models.Types;

namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    public class VitalSignObservationEntryModel: ObservationEntryModel
    {
        public UnitValue Value { get; set; }
        /// <summary>
        /// For example, type "Pulse" with value 72 and unit "min" gives "Pulse: 72/min".
        /// </summary>
        public override string ToString()
        {
            return $"{ObservationType}: {Value}";
        }
        public VitalSignObservationEntryModel(ObservationEntryModel baseObservation) : base(baseObservation)
        {
        }
    }
}
