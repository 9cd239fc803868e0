/*
 * Vital-signs entry grouping observations through its related entries. It has one effective time
 * and is rendered by "_VitalSignsEntryContent".
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using System;
using System.Collections.Generic;

namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    public class VitalSignsEntryModel: SectionEntryBaseModel
    {
        public ValueModel<DateTime?> EffectiveTime { get; set; }
        public VitalSignsEntryModel(System.Collections.Generic.IList<SectionEntryBaseModel> relatedEntries, Types.ReferencedText narrativeText) : base(relatedEntries, narrativeText)
        {
            SetContentPartialViewName("_VitalSignsEntryContent");
        }
    }
}
