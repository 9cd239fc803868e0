/*
 * Social-history observation with a list of named frequencies, rendered by
 * "_SocialHistoryContent".
 */
using CDA.Viewer.Models.Types.Frequency;
using System.Collections.Generic;

namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    //Represents sub section of observation section
    public class SocialHistoryObservationEntryModel:ObservationEntryModel
    {
        public  IList<NamedItemFrequency> Frequency { get; set; }
        
        public SocialHistoryObservationEntryModel(ObservationEntryModel baseObservation) : base(baseObservation)
        {
            SetContentPartialViewName("_SocialHistoryContent");
        }
    }
}
