/*
 * Pregnancy observation carrying an expected birth-date estimate as text, rendered by
 * "_PregnancyEntryContent".
 */
namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    public class PregnancyObservationEntryModel : ObservationEntryModel
    {
        public string ExpectedBirthDateEstimation { get; set; }
        public PregnancyObservationEntryModel(ObservationEntryModel baseObservation) : base(baseObservation)
        {
            SetContentPartialViewName("_PregnancyEntryContent");
        }
    }
}
