/*
 * Problem observation whose display string is its observation result.
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;

namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    public class ProblemObservationModel : ObservationEntryModel
    {
        public ValueModel<string> ObservationResult { get; set; }

        /// <summary>
        /// Returns null when ObservationResult is null, rather than throwing.
        /// </summary>
        public override string ToString()
        {
            return ObservationResult?.ToString();
        }

        /// <summary>
        /// Shares "_ProblemEntryContent" with ProblemConcernEntryModel.
        /// </summary>
        public ProblemObservationModel(ObservationEntryModel baseObservation) : base(baseObservation)
        {
            SetContentPartialViewName("_ProblemEntryContent");
        }
    }
}
