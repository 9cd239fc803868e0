/*
 * Concern entry that adds a status and an effective interval to the shared entry fields.
 */
using CDA.Viewer.Models.Types;
using System.Collections.Generic;

namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    public class ConcernEntryModel : SectionEntryBaseModel
    {
        public StatusCodeEnum? Status { get; set; }
        public TimeInterval EffectiveTime { get; set; }
        /// <summary>
        /// Shares the base's related-entries list and narrative text by reference and copies status
        /// and time. ConcernEntryConverter uses this to turn a generic concern into a specific
        /// subtype.
        /// </summary>
        public ConcernEntryModel(ConcernEntryModel baseModel) : base(baseModel.RelatedEntries, baseModel.NarrativeText)
        {
            Status = baseModel.Status;
            EffectiveTime = baseModel.EffectiveTime;
        }
        public ConcernEntryModel(IList<SectionEntryBaseModel> relatedEntries, ReferencedText narrativeText) : base(relatedEntries, narrativeText)
        {
        }
    }
}
