using CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels;

namespace CDA.Viewer.Models.CDAModels.SectionModels
{
    //Represents section:  'SOCIAL HISTORY' that inculdes multiple entries
    public class SocialHistorySectionModel : SectionWithEntriesModel
    {
        /// <summary>
        /// Section of social history, holding entries.
        /// </summary>
        public SocialHistorySectionModel(string type, string title, string renderedText) : base(type, title, renderedText)
        {
        }
    }
}
