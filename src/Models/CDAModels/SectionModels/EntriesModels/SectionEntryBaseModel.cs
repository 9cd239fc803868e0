/*
 * Base of every entry, holding its narrative text, related entries, a timeline string and the
 * partial-view name used to render it.
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using CDA.Viewer.Models.Types;
using System.Collections.Generic;

namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    public class SectionEntryBaseModel: NullFlavorFieldModel
    {
        /// <summary>
        /// Stays null unless a subclass constructor sets it, as with plain ObservationEntryModel or
        /// ConcernEntryModel.
        /// </summary>
        string partialViewName;
        public SectionEntryBaseModel(IList<SectionEntryBaseModel> relatedEntries, ReferencedText narrativeText)
            {
            RelatedEntries = relatedEntries;
            NarrativeText = narrativeText;
        }
        //entryRelationShip models and some else entries related with 'this' entry
        public ReferencedText NarrativeText { get; set; }
        public IList<SectionEntryBaseModel> RelatedEntries { get; set; }

        public string TimelineContentString { get; set; }

        /// <summary>
        /// Only subclasses can set it. When several constructors in a chain call it, the most
        /// derived one wins, because it runs last.
        /// </summary>
        protected void SetContentPartialViewName(string viewName) => partialViewName = viewName;
        public string PartialViewName { get => partialViewName; }
    }
}
