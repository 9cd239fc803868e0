/*
 * Allergy observation holding the allergy found, copied from an already mapped base observation.
 */
namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    public class AllergyObservationModel : ObservationEntryModel
    {
        public AllergyModel ObservedAllergies { get; set; }

        /// <summary>
        /// ObservedAllergies must be set before this is called.
        /// </summary>
        public override string ToString()
        {
            return ObservedAllergies.ToString();
        }

        public AllergyObservationModel(ObservationEntryModel baseObservation) : base(baseObservation)
        {
        }
    }
}
