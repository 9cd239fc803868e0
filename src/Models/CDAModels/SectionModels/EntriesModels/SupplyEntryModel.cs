/*
 * Supply entry listing the devices supplied and when, rendered by "_SupplyEntryContent".
 */
using CDA.Viewer.Models.CDAModels.BaseDataTypes;
using System;
using System.Collections.Generic;

namespace CDA.Viewer.Models.CDAModels.SectionModels.EntriesModels
{
    //contains list of supplied devices
    public class SupplyEntryModel: SectionEntryBaseModel
    {
        public ValueModel<DateTime?> EffectiveTime { get; set; }
        /// <summary>
        /// Each device is a ValueModel&lt;string&gt;.
        /// </summary>
        public IList<ValueModel<string>> Devices { get; set; }
        public SupplyEntryModel(IList<SectionEntryBaseModel> relatedEntries, Types.ReferencedText narrativeText) : base(relatedEntries, narrativeText)
        {
            SetContentPartialViewName("_SupplyEntryContent");
        }
    }
}
